using System;
using Editor.Application.Command;
using Editor.Domain.Common;
using Pro.Common;

namespace Editor.Application.Manager
{
    /// <summary>
    /// 账户报告: 打开账户时在后台下载最近7天(不含今天), 完成后刷新账户面板的报告
    /// </summary>
    public static class AccountReportManager
    {
        /// <summary>
        /// 账户报告的时段: 最近7天(不含今天)
        /// </summary>
        public static DateTime EndDate
        {
            get { return DateTime.Today.AddDays(-1); }
        }

        public static DateTime StartDate
        {
            get { return EndDate.AddDays(-6); }
        }

        public static void ToBackgroundDownload(DBKey aKey)
        {
            ReportCommand.Account_Report_Background(MyConvert.ToLong(aKey.Key), StartDate, EndDate);
        }
    }
}
