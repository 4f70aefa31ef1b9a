// STAND-IN for the Privonex.Tracking SDK (report and download usage tracking): the calls the program makes,
// recorded locally through TrackingLog; its logger is the program's log.
using Pro.Common.Log;
using Privonex.Tracking.model;

namespace Privonex.Tracking.model
{
    /// <summary>
    /// 模块
    /// </summary>
    public enum EModuleCode
    {
        报告EK,
        ReportHome,
        TG_ReportManager,
        下载,
        导入
    }
}

namespace Privonex.Tracking
{
    /// <summary>
    /// 深度
    /// </summary>
    public enum EDepth
    {
        Default,
        One,
        部位,
        简易
    }

    /// <summary>
    /// 统计展示和点击
    /// </summary>
    public static class TrackingManager
    {
        public static void Show(EModuleCode aModule, int aCode, string aText, EDepth aDepth = EDepth.Default, string aData = "")
        {
            TrackingLog.Write("Privonex", "Show", aModule, aCode, aText, aDepth, aData);
        }

        public static void Click(EModuleCode aModule, int aCode, string aText, EDepth aDepth = EDepth.Default, string aData = "")
        {
            TrackingLog.Write("Privonex", "Click", aModule, aCode, aText, aDepth, aData);
        }
    }

    public static class Tracking
    {
        private static MyLogParent _Logger;

        /// <summary>
        /// 日志
        /// </summary>
        public static MyLogParent Logger
        {
            get { return _Logger ?? (_Logger = new MyLogParent(MyLogParent.DefaultLogLevel, "Tracking")); }
        }
    }
}
