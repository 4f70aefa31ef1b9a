using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Editor.Domain.CommEnum;
using Editor.Domain.SQL.Enum;

namespace Editor.Domain.Common.Filter
{
    /// <summary>
    /// 主界面的筛选: 模板、搜索框、表头(按数据类型)
    /// </summary>
    public class EditorFilter
    {
        public ConcurrentDictionary<EDataType, MTemplateSearch> TemplateSearch { get; set; } = new ConcurrentDictionary<EDataType, MTemplateSearch>();

        public ConcurrentDictionary<EDataType, MTextSearch> TextSearch { get; set; } = new ConcurrentDictionary<EDataType, MTextSearch>();

        public ConcurrentDictionary<EDataType, ConcurrentDictionary<string, MHeaderSearch>> HeaderSearch { get; set; } = new ConcurrentDictionary<EDataType, ConcurrentDictionary<string, MHeaderSearch>>();
    }

    /// <summary>
    /// 筛选模板
    /// </summary>
    public class MTemplateSearch
    {
        public ETemplateSearch SearchType { get; set; }

        public string TemplateName { get; set; }
    }

    /// <summary>
    /// 搜索框: 精确或模糊的文字列表
    /// </summary>
    public class MTextSearch
    {
        public bool SearchIsAccurate { get; set; }

        public List<string> SearchText { get; set; } = new List<string>();

        public string SearchTextString { get; set; }
    }

    /// <summary>
    /// 表头筛选
    /// </summary>
    public class MHeaderSearch
    {
        public List<MHeaderSearchItem> SearchItems { get; set; } = new List<MHeaderSearchItem>();
    }

    /// <summary>
    /// 表头筛选的一项: ValueList 为 List&lt;object&gt;
    /// </summary>
    public class MHeaderSearchItem
    {
        public object ValueList { get; set; }

        public ESqlSearchSign SearchSign { get; set; }

        public string SearchName { get; set; }

        public string TableName { get; set; }

        public EDataType SearchType { get; set; }
    }
}

namespace Editor.Domain.Common.Report
{
    /// <summary>
    /// 列表的报告筛选: 是否显示报告列, 设备, 日期范围
    /// </summary>
    public class GridReportFilter
    {
        public bool IsShowReport { get; set; }

        public EDeviceType DeviceType { get; set; }

        public DateTime StartDate { get; set; } = DateTime.Today.AddDays(-7);

        public DateTime EndDate { get; set; } = DateTime.Today.AddDays(-1);
    }

    /// <summary>
    /// 关键词报告(前N名)
    /// </summary>
    public class KeywordReportModel
    {
        public string PlanName { get; set; }

        public string GroupName { get; set; }

        public string Word { get; set; }

        public long Click { get; set; }

        public long Impression { get; set; }

        public double Cost { get; set; }

        public double Ctr { get; set; }

        public double Cpc { get; set; }
    }

    /// <summary>
    /// 搜索词报告
    /// </summary>
    public class QuerywordReportModel
    {
        public string Queryword { get; set; }

        public double Cost { get; set; }
    }

    /// <summary>
    /// 地域报告
    /// </summary>
    public class RegionReportModel
    {
        public string Region { get; set; }

        public double Cost { get; set; }
    }
}

namespace Editor.Domain.Common.Export
{
    /// <summary>
    /// 导出 / 复制的选择
    /// </summary>
    public class ExportSelectModel
    {
        public DBKey Key { get; set; }

        public EExportSelectType ExportType { get; set; }

        public bool NeedID { get; set; }

        public List<long> SelectUuids { get; set; }

        public Report.GridReportFilter ReportFilter { get; set; }

        public string FilePath { get; set; }
    }
}

namespace Editor.Domain.Common.FWEdit
{
    /// <summary>
    /// 凤舞批量编辑的共同部分: 类型, 范围(序号), 列(见 CommonDataSource)
    /// </summary>
    public class FWEditModel
    {
        public EFWType FWType { get; set; }

        public List<int> FWRange { get; set; }

        public int FWColoum { get; set; }
    }

    public class FWURLEditModel : FWEditModel
    {
        public EURLEditOpt URLOpt { get; set; }

        public string URLString { get; set; }
    }

    public class FWInsertEditModel : FWEditModel
    {
        public string InsertString { get; set; }

        public bool NeedBackup { get; set; }

        public EWordInsertPost Post { get; set; }
    }

    public class FWReplaceEditModel : FWEditModel
    {
        public string FindString { get; set; }

        public string ReplaceString { get; set; }

        public bool NeedBackup { get; set; }

        public EWordReplaceOpt ROpt { get; set; }
    }

    /// <summary>
    /// 删除所选列的文字
    /// </summary>
    public class FWDeleteEditModel : FWEditModel
    {
        public bool NeedBackup { get; set; }
    }

    public class FWImageEditModel : FWEditModel
    {
        public string ImagePath { get; set; }
    }
}
