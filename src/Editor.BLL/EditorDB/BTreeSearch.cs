using System.Collections.Generic;
using System.Linq;
using Editor.DalInterface;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Editor.Domain.SQL.Enum;
using Editor.Domain.SQL.Model;
using Pro.Common;

namespace Editor.BLL.EditorDB
{
    /// <summary>
    /// 树的搜索条件与否定词的交集
    /// </summary>
    internal static class BTreeSearch
    {
        /// <summary>
        /// 搜索条件(AND): 名称包含文字, 线上状态, 暂停, 线上ID; 推广组还有"有/没有某类数据"(凤舞时按类型)
        /// </summary>
        public static List<SqlWhere> GetWheres(IDTable aDal, TreeViewSearchTask aTask, string aNameColumn, string aIdColumn, bool aIsGroup)
        {
            List<SqlWhere> _result = new List<SqlWhere>();
            if (aTask == null || aTask.Search == null) return _result;
            foreach (KeyValuePair<TreeViewSearchType, object> _search in aTask.Search)
            {
                switch (_search.Key)
                {
                    case TreeViewSearchType.Name:
                        string _text = _search.Value as string;
                        if (!string.IsNullOrWhiteSpace(_text)) _result.Add(aDal.GetWhereLike(ESqlConnectionSign.And, aNameColumn, "%" + _text.Trim() + "%"));
                        break;
                    case TreeViewSearchType.Online:
                        if (_search.Value is EOnlineStatus) _result.Add(aDal.GetWhereEqual(ESqlConnectionSign.And, "OnlineStatus", _search.Value));
                        break;
                    case TreeViewSearchType.Pause:
                        if (_search.Value is EPause) _result.Add(aDal.GetWhereEqual(ESqlConnectionSign.And, "Pause", _search.Value));
                        break;
                    case TreeViewSearchType.ID:
                        long _id = MyConvert.ToLong(_search.Value);
                        if (_id > 0) _result.Add(aDal.GetWhereEqual(ESqlConnectionSign.And, aIdColumn, _id));
                        break;
                    case TreeViewSearchType.Exist:
                        TreeViewSearchExist _exist = _search.Value as TreeViewSearchExist;
                        if (!aIsGroup || _exist == null || _exist.Type == EDataType.Plan || _exist.Type == EDataType.Group) break;
                        string _sub = string.Format("SELECT [GroupUUID] FROM [{0}] WHERE [EditStatus] <> {1}", BEditor.Get(_exist.Type).TableName, (int)EEditStatus.Delete);
                        if (_exist.Type == EDataType.FengWu && _exist.Tag is EFWType) _sub += " AND [FWType] = " + (int)(EFWType)_exist.Tag;
                        _result.Add(aDal.GetWhereCustom(ESqlConnectionSign.And, string.Format("[UUID] {0} ({1})", _exist.ExistStatus == 0 ? "NOT IN" : "IN", _sub)));
                        break;
                }
            }
            return _result;
        }

        /// <summary>
        /// 各 JSON 列表(否定词UUID)共有的项
        /// </summary>
        public static List<long> Same(IEnumerable<string> aJsonLists)
        {
            List<long> _same = null;
            foreach (string _json in aJsonLists)
            {
                List<long> _list = JsonHelper.Deserialize<List<long>>(_json) ?? new List<long>();
                _same = _same == null ? _list : _same.Intersect(_list).ToList();
            }
            return _same ?? new List<long>();
        }
    }
}
