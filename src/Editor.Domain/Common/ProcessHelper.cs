using System;
using System.Diagnostics;

namespace Editor.Domain.Common
{
    /// <summary>
    /// 外部程序
    /// </summary>
    public static class ProcessHelper
    {
        /// <summary>
        /// 用默认浏览器打开网址
        /// </summary>
        public static void ProcessExplorer(string aUrl)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(aUrl)) return;
                if (!aUrl.Contains("://")) aUrl = "http://" + aUrl;
                Process.Start(new ProcessStartInfo(aUrl) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex);
            }
        }
    }
}
