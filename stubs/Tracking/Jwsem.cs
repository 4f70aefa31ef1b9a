// STAND-IN for the Jwsem.Tracking SDK (editor usage tracking): the calls the editor makes, recorded locally
// through TrackingLog; its logger is the program's log.
using Jwsem.Tracking.model;
using Pro.Common.Log;

namespace Jwsem.Tracking.model
{
    /// <summary>
    /// 模块
    /// </summary>
    public enum EModuleCode
    {
        Common,
        Editor,
        上传窗口
    }
}

namespace Jwsem.Tracking
{
    /// <summary>
    /// 深度
    /// </summary>
    public enum EDepth
    {
        Root,
        方法调用
    }

    /// <summary>
    /// 统计点击
    /// </summary>
    public static class TrackingManager
    {
        public static void Click(EModuleCode aModule, int aCode, string aText, EDepth aDepth = EDepth.Root, string aData = "")
        {
            TrackingLog.Write("Jwsem", "Click", aModule, aCode, aText, aDepth, aData);
        }
    }

    /// <summary>
    /// 统计打开窗口
    /// </summary>
    public static class TrackProxy
    {
        public static void RecordOpenWindow()
        {
            TrackingLog.Write("Jwsem", "OpenWindow", "", 0, "", "", "");
        }
    }

    public static class TrackingHelper
    {
        private static MyLogParent _Tracking;

        /// <summary>
        /// 日志
        /// </summary>
        public static MyLogParent Tracking
        {
            get { return _Tracking ?? (_Tracking = new MyLogParent(MyLogParent.DefaultLogLevel, "Tracking")); }
        }
    }
}
