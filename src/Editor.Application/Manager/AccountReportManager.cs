using Editor.Application.Command;
using Editor.Domain.Common;
using Editor.Domain.Common.Report;
using Pro.Common;

namespace Editor.Application.Manager
{
    /// <summary>
    /// 账户报告: 打开账户时在后台下载最近7天(不含今天), 完成后刷新账户面板的报告
    /// </summary>
    public static class AccountReportManager
    {
        public static void ToBackgroundDownload(DBKey aKey)
        {
            GridReportFilter range = new GridReportFilter();
            ReportCommand.Account_Report_Background(MyConvert.ToLong(aKey.Key), range.StartDate, range.EndDate);
        }
    }
}
