// STAND-IN for the 360 API report requests (see README: stubs/Pro.QH360API).
namespace Pro.QH360API.Model.Request.ReportRequest
{
    /// <summary>
    /// 报告总页数请求: 日期 yyyy-MM-dd, 设备类型(ReportDeviceType)
    /// </summary>
    public class ReportCountRequest
    {
        public string startDate { get; set; }

        public string endDate { get; set; }

        public string type { get; set; }
    }

    /// <summary>
    /// 报告分页请求(页码从1开始)
    /// </summary>
    public class ReportPageRequest : ReportCountRequest
    {
        public int page { get; set; }
    }

    public class AccountCountType : ReportCountRequest { }

    public class AccountType : ReportPageRequest { }

    public class CampaignCountType : ReportCountRequest { }

    public class CampaignType : ReportPageRequest { }

    public class GroupCountType : ReportCountRequest { }

    public class GroupType : ReportPageRequest { }

    public class KeywordCountType : ReportCountRequest { }

    public class KeywordType : ReportPageRequest { }

    public class QuerywordCountType : ReportCountRequest { }

    public class QuerywordType : ReportPageRequest { }

    public class InvalidClickCountType : ReportCountRequest { }

    public class InvalidClickType : ReportPageRequest { }

    public class RegionCountType : ReportCountRequest
    {
        public string level { get; set; }
    }

    public class RegionType : ReportPageRequest
    {
        public string level { get; set; }
    }
}
