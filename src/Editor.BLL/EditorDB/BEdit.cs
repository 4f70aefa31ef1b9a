using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Editor.BLL.Factory;
using Editor.BLL.Validate;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Pro.Common;
using Editor.Domain.Common.FWEdit;
using Editor.Domain.EditorDB;
using Editor.Domain.SQL.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Pro.GardeLio;
using Pro.QH360API.Model.Request.FengWuRequest;

namespace Editor.BLL.EditorDB
{
    /// <summary>
    /// 编辑(B* 类共用): 字段编辑与批量编辑。改后的数据先校验, 通过的保存并标记为修改(上传时更新线上), 不通过的不改
    /// </summary>
    internal static class BEdit
    {
        #region 字段编辑

        /// <summary>
        /// 按列校验(B*.ToValid 的规则), 返回第一个错误
        /// </summary>
        public static Func<MBase, ValidResult> Columns(params string[] aColumns)
        {
            return m => ItemValidate.Validate(m, aColumns, true).FirstOrDefault();
        }

        /// <summary>
        /// 字段编辑: 所选数据(aUuids 为 null 时为表中全部, 即账户)逐行修改并校验;
        /// 有一行不通过则都不改, 向任务报告错误消息, 返回 null; 否则保存并标记为修改, 返回改后的数据
        /// </summary>
        public static List<T> Edit<T>(BTable<T> aTable, TaskCommand aTask, DBKey aKey, List<long> aUuids, Action<T> aChange, Func<T, ValidResult> aValid) where T : MBase, new()
        {
            try
            {
                ValidResult _error = null;
                List<T> _rows = BEditor.Write(aKey, c =>
                {
                    List<T> _list = aTable.Dal.Select(c, aUuids == null ? null : new List<SqlWhere>() { aTable.UuidWhere("UUID", aUuids) });
                    foreach (T _row in _list)
                    {
                        aChange(_row);
                        _error = aValid(_row);
                        if (_error != null && _error.IsError) return null;
                    }
                    Save(c, aTable, _list);
                    return _list;
                });
                if (_rows == null)
                {
                    if (aTask != null) aTask.ReportMessage(_error.Message);
                    return null;
                }
                TreeEditStatusHelper.Update(aKey);
                return _rows;
            }
            catch (Exception ex)
            {
                Log.LogHelper.Instance.Print.Error(ex);
                return null;
            }
        }

        /// <summary>
        /// 字段编辑, 返回是否成功(有数据被修改)
        /// </summary>
        public static bool Edit<T>(BTable<T> aTable, TaskCommand aTask, DBKey aKey, List<long> aUuids, Action<T> aChange, params string[] aColumns) where T : MBase, new()
        {
            List<T> _rows = Edit(aTable, aTask, aKey, aUuids, aChange, Columns(aColumns));
            return _rows != null && _rows.Count > 0;
        }

        /// <summary>
        /// 保存修改: 标记为修改(新增的仍为新增), 更新重复的键与重复数; 同一上级下与改前或改后内容相同的数据重新判断重复
        /// </summary>
        private static void Save<T>(DbConnection aConn, BTable<T> aTable, List<T> aRows) where T : MBase, new()
        {
            List<MItem> _before = aRows.OfType<MItem>().Select(r => (MItem)r.Clone()).ToList();
            foreach (T _row in aRows)
            {
                BEditor.MarkEdited(_row);
                aTable.UpdateRepeat(_row);
                if (_row is MItem) BEditor.UpdateRepeatStatus(aConn, _row as MItem, aTable.DataType);
            }
            aTable.Dal.Update(aConn, aRows);
            BEditor.UpdateRepeatStatus(aConn, aTable.DataType, _before.Concat(aRows.OfType<MItem>()));
        }

        /// <summary>
        /// 树: 计划/推广组的名称与暂停
        /// </summary>
        public static bool NotifyTree<T>(DBKey aKey, List<T> aRows, Func<T, string> aName) where T : MItem
        {
            if (aRows == null) return false;
            foreach (T _row in aRows)
            {
                if (aName != null && TreeNodeFactory.TreeUpdateNameFun != null) TreeNodeFactory.TreeUpdateNameFun(aKey, new TreeUpdateNameModel() { Index = _row.UUID, Name = aName(_row) });
                if (aName == null && TreeNodeFactory.TreeUpdatePauseFun != null) TreeNodeFactory.TreeUpdatePauseFun(aKey, new TreeUpdatePauseModel() { Index = _row.UUID, Pause = _row.Pause });
            }
            return aRows.Count > 0;
        }

        /// <summary>
        /// 否定词编辑(计划/推广组): 覆盖, 或在原有的上删去、加上; 改后校验个数、长度与重复
        /// </summary>
        public static List<T> EditNegativeWord<T>(BTable<T> aTable, TaskCommand aTask, DBKey aKey, List<long> aUuids, NegativeWordModel aModel) where T : MItem, new()
        {
            PropertyInfo _negative = typeof(T).GetProperty("Negative"), _exact = typeof(T).GetProperty("ExactNegative");
            bool _replace = aModel.EditType == NegativeWordEditType.Replace;
            Func<object, List<long>> _uuids = v => JsonHelper.Deserialize<List<long>>((string)v) ?? new List<long>();
            Func<object, List<long>, List<long>, List<long>, string> _change = (v, replace, add, delete) => JsonHelper.SerializeObject(
                (_replace ? replace ?? new List<long>() : _uuids(v).Except(delete ?? new List<long>()).Concat(add ?? new List<long>())).Where(u => u != 0).Distinct().ToList());
            return Edit(aTable, aTask, aKey, aUuids, r =>
            {
                _negative.SetValue(r, _change(_negative.GetValue(r), aModel.ReplaceNegative, aModel.CommonNegativeAdd, aModel.CommonNegativeDelete));
                _exact.SetValue(r, _change(_exact.GetValue(r), aModel.ReplaceExactNegative, aModel.CommonExactNegativeAdd, aModel.CommonExactNegativeDelete));
            }, r => NegativeWordValidate.Validate(aKey, _uuids(_negative.GetValue(r)), _uuids(_exact.GetValue(r))));
        }

        #endregion

        #region 批量编辑

        /// <summary>
        /// 批量编辑: 所选数据逐行修改(aChange 返回是否改变), 校验不通过的不改(计入失败);
        /// 要备份时原数据不变, 改后的作为新增加到同一上级。返回成功/失败数与第一个错误
        /// </summary>
        public static AdvEditResult Batch<T>(BTable<T> aTable, TaskCommand aTask, DBKey aKey, List<long> aUuids, bool aBackup, Func<T, bool> aChange, Func<T, ValidResult> aValid) where T : MItem, new()
        {
            AdvEditResult _result = new AdvEditResult();
            try
            {
                List<T> _rows = aTable.GetByIndexs(aKey, aUuids ?? new List<long>()), _changed = new List<T>();
                for (int i = 0; i < _rows.Count; i++)
                {
                    if (aTask != null && aTask.IsCancel) return _result;
                    if (aTask != null) aTask.ReportValue(i + 1, _rows.Count);
                    T _row = (T)_rows[i].Clone();
                    if (_row.EditStatus == EEditStatus.Delete || !aChange(_row)) continue;
                    ValidResult _error = aValid(_row);
                    if (_error != null && _error.IsError)
                    {
                        _result.FailCount++;
                        _result.Message = _result.Message ?? _error.Message;
                    }
                    else _changed.Add(_row);
                }
                if (aBackup)
                {
                    foreach (IGrouping<long, T> _parent in _changed.GroupBy(r => BEditor.ParentUuid(aTable.DataType, r)))
                    {
                        BEditor.Add(null, aKey, aTable.DataType, new List<long>() { _parent.Key }, _parent.ToList());
                    }
                }
                else if (_changed.Count > 0)
                {
                    BEditor.Write(aKey, c => { Save(c, aTable, _changed); return _changed.Count; });
                    TreeEditStatusHelper.Update(aKey);
                }
                _result.SuccessCount = _changed.Count;
                _result.Result = _result.FailCount == 0 || _result.SuccessCount > 0;
            }
            catch (Exception ex)
            {
                Log.LogHelper.Instance.Print.Error(ex);
                _result.Result = false;
            }
            return _result;
        }

        /// <summary>
        /// 批量修改文字列(模型的字符串属性; 没有给出列时为 aDefault), 改后按这些列校验
        /// </summary>
        public static AdvEditResult Text<T>(BTable<T> aTable, TaskCommand aTask, DBKey aKey, List<long> aUuids, List<string> aColumns, string[] aDefault, bool aBackup, Func<string, string> aEdit) where T : MItem, new()
        {
            string[] _columns = aColumns != null && aColumns.Count > 0 ? aColumns.ToArray() : aDefault;
            List<PropertyInfo> _props = _columns.Select(c => typeof(T).GetProperty(c)).Where(p => p != null && p.PropertyType == typeof(string)).ToList();
            return Batch(aTable, aTask, aKey, aUuids, aBackup, r =>
            {
                bool _changed = false;
                foreach (PropertyInfo _prop in _props)
                {
                    string _old = (string)_prop.GetValue(r) ?? "", _new = aEdit(_old);
                    if (_new == _old) continue;
                    _prop.SetValue(r, _new);
                    _changed = true;
                }
                return _changed;
            }, Columns(_columns));
        }

        #endregion

        #region 文字与URL的修改

        /// <summary>
        /// 替换: aFind 为文字(aIsPattern 时为正则, 凤舞的对话框已转义); 区分大小写 / 全字匹配
        /// </summary>
        public static Func<string, string> Replace(string aFind, string aReplace, EWordReplaceOpt aOpt, bool aIsPattern)
        {
            if (string.IsNullOrEmpty(aFind)) return s => s;
            string _pattern = aIsPattern ? aFind : Regex.Escape(aFind);
            if (aOpt == EWordReplaceOpt.MatchWord || aOpt == EWordReplaceOpt.MatchCaseMatchWord) _pattern = @"(?<!\w)(" + _pattern + @")(?!\w)";
            RegexOptions _options = aOpt == EWordReplaceOpt.MatchCase || aOpt == EWordReplaceOpt.MatchCaseMatchWord ? RegexOptions.None : RegexOptions.IgnoreCase;
            string _replace = (aReplace ?? "").Replace("$", "$$");
            return s => Regex.Replace(s, _pattern, _replace, _options);
        }

        /// <summary>
        /// 插入: 开头 / 结尾 / 两端
        /// </summary>
        public static Func<string, string> Insert(string aInsert, EWordInsertPost aPost)
        {
            aInsert = aInsert ?? "";
            return s => (aPost != EWordInsertPost.AT_END ? aInsert : "") + s + (aPost != EWordInsertPost.AT_START ? aInsert : "");
        }

        /// <summary>
        /// 删除: 删去给出的文字, 没有给出时清空该列
        /// </summary>
        public static Func<string, string> Delete(string aDelete)
        {
            return s => string.IsNullOrEmpty(aDelete) ? "" : s.Replace(aDelete, "");
        }

        /// <summary>
        /// URL: 替换为给出的URL; 追加参数; 参数替换(给出 k=v&amp;…, 有则改值, 无则加上); 删除参数(给出参数名, 没有给出时删去全部参数)
        /// 空的URL只在替换时改
        /// </summary>
        public static Func<string, string> Url(EURLEditOpt aOpt, string aText)
        {
            aText = (aText ?? "").Trim();
            return s =>
            {
                if (aOpt == EURLEditOpt.URLReplce) return aText;
                if (string.IsNullOrEmpty(s)) return s;
                string _param = aText.TrimStart('?', '&');
                if (aOpt == EURLEditOpt.Append) return _param.Length == 0 ? s : s + (s.Contains("?") ? "&" : "?") + _param;
                int _query = s.IndexOf('?');
                string _path = _query < 0 ? s : s.Substring(0, _query);
                List<string> _params = _query < 0 ? new List<string>() : s.Substring(_query + 1).Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                Func<string, string> _name = p => p.Split('=')[0];
                List<string> _given = _param.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                if (aOpt == EURLEditOpt.ERemove)
                {
                    _params = _given.Count == 0 ? new List<string>() : _params.Where(p => !_given.Any(g => _name(g) == _name(p))).ToList();
                }
                else
                {
                    foreach (string _set in _given)
                    {
                        int _at = _params.FindIndex(p => _name(p) == _name(_set));
                        if (_at < 0) _params.Add(_set);
                        else _params[_at] = _set;
                    }
                }
                return _params.Count == 0 ? _path : _path + "?" + string.Join("&", _params);
            };
        }

        #endregion

        #region 凤舞内容

        /// <summary>
        /// 凤舞各类型内容的列(FWColoum 为下标, 见 CommonDataSource); links.x 为导航各组链接的列
        /// </summary>
        private static readonly Dictionary<EFWType, string[]> FWColumns = new Dictionary<EFWType, string[]>()
        {
            { EFWType.Windows, new[] { "title", "description", "url", "image" } },
            { EFWType.Guides, new[] { "title", "links.text", "links.url" } },
            { EFWType.Links, new[] { "text", "url" } },
            { EFWType.Lists, new[] { "title", "description", "text", "clicktitle", "url" } }
        };

        /// <summary>
        /// 凤舞批量编辑: 类型相同的凤舞, 范围(序号, 空为全部)内各项的一列
        /// </summary>
        public static AdvEditResult FengWu(TaskCommand aTask, DBKey aKey, List<long> aUuids, FWEditModel aModel, bool aBackup, Func<string, string> aEdit)
        {
            return Batch(BEditor.FengWu, aTask, aKey, aUuids, aBackup, r =>
            {
                string[] _columns;
                JArray _items = JsonHelper.Deserialize<JArray>(r.Content);
                if (r.FWType != aModel.FWType || _items == null || !FWColumns.TryGetValue(r.FWType, out _columns) || aModel.FWColoum < 0 || aModel.FWColoum >= _columns.Length) return false;
                string _column = _columns[aModel.FWColoum];
                bool _changed = false;
                for (int i = 0; i < _items.Count; i++)
                {
                    if (aModel.FWRange != null && aModel.FWRange.Count > 0 && !aModel.FWRange.Contains(i)) continue;
                    IEnumerable<JObject> _cells = _column.StartsWith("links.") ? (_items[i]["links"] as JArray ?? new JArray()).OfType<JObject>() : new[] { _items[i] as JObject };
                    foreach (JObject _cell in _cells.Where(c => c != null))
                    {
                        string _name = _column.Substring(_column.IndexOf('.') + 1), _old = (string)_cell[_name] ?? "", _new = aEdit(_old);
                        if (_new == _old) continue;
                        _cell[_name] = _new;
                        _changed = true;
                    }
                }
                if (_changed) r.Content = _items.ToString(Formatting.None);
                return _changed;
            }, ValidFengWu);
        }

        /// <summary>
        /// 凤舞内容按类型校验
        /// </summary>
        public static ValidResult ValidFengWu(MFengWu aRow)
        {
            switch (aRow.FWType)
            {
                case EFWType.Windows: return FengWuWindowsValidate.Validate(null, JsonHelper.Deserialize<List<WindowsType>>(aRow.Content));
                case EFWType.Guides: return FengWuGuidesValidate.Validate(null, JsonHelper.Deserialize<List<GuidesType>>(aRow.Content));
                case EFWType.Links: return FengWuLinksValidate.Validate(null, JsonHelper.Deserialize<List<LinksType>>(aRow.Content));
                case EFWType.Lists: return FengWuListsValidate.Validate(null, JsonHelper.Deserialize<List<ListsType>>(aRow.Content), aRow.HasDesc);
                default: return null;
            }
        }

        #endregion
    }
}
