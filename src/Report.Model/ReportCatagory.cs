using Pro.Common;

namespace Report.Model
{
    /// <summary>
    /// 报告类别(报告文件的 ReportType 存其数值)
    /// </summary>
    public enum ReportCatagory
    {
        [AttachBinderData("账户优化报告")]
        Basic = 0
    }
}
