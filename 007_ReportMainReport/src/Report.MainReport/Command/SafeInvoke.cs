/*
 * Extension that runs an Action and logs any exception through the report log instead of letting
 * it propagate; web errors and all others are logged alike.
 */
using Report.MainReport.Log;
using System;

namespace Report.MainReport.Command
{
    public static class SafeInvoke
    {
        /// <summary>
        /// 安全调用委托
        /// </summary>
        /// <param name="action"></param>
        public static void SaveInvoke(this Action action)
        {
            try
            {
                action();
            }
            catch (System.Net.WebException ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }

        }
    }
}
