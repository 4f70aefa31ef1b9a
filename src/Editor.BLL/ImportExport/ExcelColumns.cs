using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Editor.Domain.Common.Import;
using Editor.BLL.Validate;
using Editor.Domain.EditorDB;
using MiniExcelLibs;
using MiniExcelLibs.Csv;
using Pro.Common;

namespace Editor.BLL.ImportExport
{
    /// <summary>
    /// 导入导出的一列: 列名(360 CSV 与导入模板的列名), 导出的详细程度, 读出与写入(线上ID只导出)
    /// </summary>
    internal class ExcelColumn
    {
        public string Name;

        public EExportSelectType Level;

        public bool IsID;

        public Func<MItem, object> Get;

        public Action<MItem, string> Set;
    }

    /// <summary>
    /// 360 的 CSV 列(导入模板 计划 / 单元 / 关键词 / 创意 与导出都用这些列):
    /// 每行一个对象, 推广计划名称、推广组名称指明上级; 行的类型看 创意标题 / 关键词 / 推广组名称 哪一列有值
    /// </summary>
    internal static class ExcelColumns
    {
        #region 列

        public const string PLAN = "推广计划名称";
        public const string GROUP = "推广组名称";
        public const string KEYWORD = "关键词";
        public const string TITLE = "创意标题";
        public const string DESC2 = "创意描述2";

        /// <summary>
        /// 各类型的表(工作表名, 与导入模板的文件名相同)
        /// </summary>
        public static readonly Dictionary<EDataType, string> SheetNames = new Dictionary<EDataType, string>()
        {
            { EDataType.Plan, "计划" }, { EDataType.Group, "单元" }, { EDataType.Keyword, "关键词" }, { EDataType.Idea, "创意" }
        };

        private static readonly Dictionary<EDataType, List<ExcelColumn>> mColumns = new Dictionary<EDataType, List<ExcelColumn>>()
        {
            { EDataType.Plan, new List<ExcelColumn>()
                {
                    Col<MPlan>("推广计划ID", EExportSelectType.Small, m => m.ID, null),
                    Col<MPlan>("每日预算", EExportSelectType.Small, m => m.Budget, (m, v) => m.Budget = ToDouble("每日预算", v)),
                    Col<MPlan>("状态", EExportSelectType.Base, m => m.Pause.GetAttachBinderData(), (m, v) => m.Pause = ToPause(v)),
                    Col<MPlan>("移动出价比例", EExportSelectType.All, m => m.PriceRatio, (m, v) => m.PriceRatio = ToDouble("移动出价比例", v)),
                    Col<MPlan>("开始日期", EExportSelectType.All, m => m.StartDate.ToString("yyyy-MM-dd"), (m, v) => m.StartDate = ToDate("开始日期", v)),
                    Col<MPlan>("结束日期", EExportSelectType.All, m => m.EndDate.ToString("yyyy-MM-dd"), (m, v) => m.EndDate = ToDate("结束日期", v))
                }
            },
            { EDataType.Group, new List<ExcelColumn>()
                {
                    Col<MGroup>("推广组ID", EExportSelectType.Small, m => m.ID, null),
                    Col<MGroup>("出价", EExportSelectType.Small, m => m.Price, (m, v) => m.Price = ToDouble("出价", v)),
                    Col<MGroup>("状态", EExportSelectType.Base, m => m.Pause.GetAttachBinderData(), (m, v) => m.Pause = ToPause(v))
                }
            },
            { EDataType.Keyword, new List<ExcelColumn>()
                {
                    Col<MKeyword>("关键词ID", EExportSelectType.Small, m => m.ID, null),
                    Col<MKeyword>(KEYWORD, EExportSelectType.Small, m => m.Word, (m, v) => m.Word = v),
                    Col<MKeyword>("匹配方式", EExportSelectType.Small, m => m.MatchType.GetAttachBinderData(), (m, v) => m.MatchType = ToMatchType(v)),
                    Col<MKeyword>("出价", EExportSelectType.Small, m => m.Price, (m, v) => m.Price = ToDouble("出价", v)),
                    Col<MKeyword>("状态", EExportSelectType.Base, m => m.Pause.GetAttachBinderData(), (m, v) => m.Pause = ToPause(v)),
                    Col<MKeyword>("访问URL", EExportSelectType.Base, m => m.VisitUrl, (m, v) => m.VisitUrl = v),
                    Col<MKeyword>("移动访问URL", EExportSelectType.All, m => m.MobileVisitUrl, (m, v) => m.MobileVisitUrl = v)
                }
            },
            { EDataType.Idea, new List<ExcelColumn>()
                {
                    Col<MIdea>("创意ID", EExportSelectType.Small, m => m.ID, null),
                    Col<MIdea>(TITLE, EExportSelectType.Small, m => m.Title, (m, v) => m.Title = v),
                    Col<MIdea>("创意描述1", EExportSelectType.Small, m => m.Desc1, (m, v) => m.Desc1 = v),
                    Col<MIdea>(DESC2, EExportSelectType.Small, m => m.Desc2, (m, v) => m.Desc2 = v),
                    Col<MIdea>("状态", EExportSelectType.Base, m => m.Pause.GetAttachBinderData(), (m, v) => m.Pause = ToPause(v)),
                    Col<MIdea>("显示URL", EExportSelectType.Base, m => m.ShowUrl, (m, v) => m.ShowUrl = v),
                    Col<MIdea>("访问URL", EExportSelectType.Base, m => m.VisitUrl, (m, v) => m.VisitUrl = v),
                    Col<MIdea>("移动显示URL", EExportSelectType.All, m => m.MobileShowUrl, (m, v) => m.MobileShowUrl = v),
                    Col<MIdea>("移动访问URL", EExportSelectType.All, m => m.MobileVisitUrl, (m, v) => m.MobileVisitUrl = v)
                }
            }
        };

        private static ExcelColumn Col<T>(string aName, EExportSelectType aLevel, Func<T, object> aGet, Action<T, string> aSet) where T : MItem
        {
            return new ExcelColumn() { Name = aName, Level = aLevel, IsID = aSet == null, Get = m => aGet((T)m), Set = aSet == null ? null : (m, v) => aSet((T)m, v) };
        }

        /// <summary>
        /// 一类数据导出的列: 线上ID(需要时), 到所选详细程度为止的列
        /// </summary>
        public static List<ExcelColumn> Columns(EDataType aType, EExportSelectType aLevel, bool aNeedID)
        {
            return mColumns[aType].Where(c => c.IsID ? aNeedID : c.Level <= aLevel).ToList();
        }

        /// <summary>
        /// 表头: 线上ID, 推广计划名称, 推广组名称(计划之下), 其余列
        /// </summary>
        public static List<string> Headers(EDataType aType, List<ExcelColumn> aColumns)
        {
            List<string> _headers = aColumns.Where(c => c.IsID).Select(c => c.Name).ToList();
            _headers.Add(PLAN);
            if (aType != EDataType.Plan) _headers.Add(GROUP);
            _headers.AddRange(aColumns.Where(c => !c.IsID).Select(c => c.Name));
            return _headers;
        }

        /// <summary>
        /// 导入一行: 有值的列写入模型; 创意描述2 按设置保留或忽略
        /// </summary>
        public static void Apply(EDataType aType, MItem aModel, Dictionary<string, string> aRow, ImportSettingModel aSetting)
        {
            string _value;
            foreach (ExcelColumn _column in mColumns[aType].Where(c => c.Set != null))
            {
                if (_column.Name == DESC2 && aSetting.Desc2Opt == Desc2Operat.Ignore) continue;
                if (aRow.TryGetValue(_column.Name, out _value) && _value.Length > 0) _column.Set(aModel, _value);
            }
        }

        #endregion

        #region 值

        private static double ToDouble(string aName, string aValue)
        {
            double _value;
            if (!double.TryParse(aValue, NumberStyles.Float, CultureInfo.InvariantCulture, out _value)) throw new FormatException(aName + "不是数字: " + aValue);
            return _value;
        }

        private static DateTime ToDate(string aName, string aValue)
        {
            DateTime _value;
            if (!DateTime.TryParse(aValue, CultureInfo.InvariantCulture, DateTimeStyles.None, out _value)) throw new FormatException(aName + "不是日期: " + aValue);
            return _value;
        }

        private static EPause ToPause(string aValue)
        {
            return aValue.Contains("暂停") ? EPause.Pause : EPause.Normal;
        }

        private static EMatchType ToMatchType(string aValue)
        {
            return aValue.Contains("精确") ? EMatchType.MatchExact : aValue.Contains("广泛") ? EMatchType.MatchBroad : EMatchType.MatchPhrase;
        }

        #endregion
    }

    /// <summary>
    /// 表格文件: 读 CSV(各平台导出的 GBK / UTF-8 / UTF-16, 逗号或制表符分隔), 写 .xlsx(每类一个工作表)或 CSV(UTF-8)
    /// </summary>
    internal static class ExcelFile
    {
        /// <summary>
        /// 读 CSV: 第一个非空行为表头, 列名经 aAliases(平台的列名 → 360 的列名)换算; 返回数据行(列名 → 去空格的值)
        /// </summary>
        public static List<Dictionary<string, string>> ReadCsv(string aPath, Dictionary<string, string> aAliases)
        {
            string _text = Decode(File.ReadAllBytes(aPath));
            string _first = _text.Split('\n')[0];
            CsvConfiguration _config = new CsvConfiguration() { Seperator = _first.Contains('\t') && !_first.Contains(',') ? '\t' : ',' };
            List<Dictionary<string, string>> _rows = new List<Dictionary<string, string>>();
            Dictionary<string, string> _headers = null;
            using (MemoryStream _stream = new MemoryStream(Encoding.UTF8.GetBytes(_text)))
            {
                foreach (IDictionary<string, object> _cells in _stream.Query(excelType: ExcelType.CSV, configuration: _config))
                {
                    Dictionary<string, string> _row = _cells.ToDictionary(c => c.Key, c => Convert.ToString(c.Value).Trim());
                    if (_row.Values.All(v => v.Length == 0)) continue;
                    if (_headers == null)
                    {
                        string _name;
                        _headers = _row.ToDictionary(c => c.Key, c => aAliases != null && aAliases.TryGetValue(c.Value, out _name) ? _name : c.Value);
                        continue;
                    }
                    _rows.Add(_row.Where(c => _headers.ContainsKey(c.Key)).GroupBy(c => _headers[c.Key]).ToDictionary(g => g.Key, g => g.First().Value));
                }
            }
            if (_headers == null || !_headers.ContainsValue(ExcelColumns.PLAN)) throw new InvalidDataException("文件中没有\"" + ExcelColumns.PLAN + "\"列, 请按导入模板整理后再导入！");
            return _rows;
        }

        /// <summary>
        /// 文本编码: 有 BOM 的按 BOM, 合法的 UTF-8, 其余按 GBK
        /// </summary>
        private static string Decode(byte[] aBytes)
        {
            if (aBytes.Length >= 2 && aBytes[0] == 0xFF && aBytes[1] == 0xFE) return Encoding.Unicode.GetString(aBytes, 2, aBytes.Length - 2);
            if (aBytes.Length >= 3 && aBytes[0] == 0xEF && aBytes[1] == 0xBB && aBytes[2] == 0xBF) return Encoding.UTF8.GetString(aBytes, 3, aBytes.Length - 3);
            try
            {
                return new UTF8Encoding(false, true).GetString(aBytes);
            }
            catch (DecoderFallbackException)
            {
                return ValidHelper.GBK.GetString(aBytes);
            }
        }

        /// <summary>
        /// 写表格: .xlsx 每个表一个工作表, 其他扩展名写一个 CSV(各表的列合并, 每行一个对象, 可再导入)
        /// </summary>
        public static void Write(string aPath, List<ExcelSheet> aSheets)
        {
            if (string.Equals(Path.GetExtension(aPath), ".xlsx", StringComparison.OrdinalIgnoreCase))
            {
                MiniExcel.SaveAs(aPath, aSheets.ToDictionary(s => s.Name, s => (object)Table(s.Headers, s.Rows)), printHeader: false, overwriteFile: true);
            }
            else
            {
                List<Dictionary<string, object>> _rows = Table(aSheets.SelectMany(s => s.Headers).Distinct().ToList(), aSheets.SelectMany(s => s.Rows));
                MiniExcel.SaveAs(aPath, _rows.Select(r => r.ToDictionary(c => c.Key, c => (object)Convert.ToString(c.Value, CultureInfo.InvariantCulture))),
                    printHeader: false, excelType: ExcelType.CSV, overwriteFile: true);
            }
        }

        /// <summary>
        /// 表头行与数据行(缺的列为空)
        /// </summary>
        private static List<Dictionary<string, object>> Table(List<string> aHeaders, IEnumerable<Dictionary<string, object>> aRows)
        {
            List<Dictionary<string, object>> _table = new List<Dictionary<string, object>>() { aHeaders.ToDictionary(h => h, h => (object)h) };
            _table.AddRange(aRows.Select(r => aHeaders.ToDictionary(h => h, h => r.TryGetValue(h, out object _value) ? _value : "")));
            return _table;
        }
    }

    /// <summary>
    /// 一个工作表: 名称, 表头, 各行(列名 → 值)
    /// </summary>
    internal class ExcelSheet
    {
        public string Name;

        public List<string> Headers;

        public List<Dictionary<string, object>> Rows = new List<Dictionary<string, object>>();
    }
}
