using System;
using log4net;
using Pro.Common.Log;

namespace Editor.Domain.Common
{
    /// <summary>
    /// 编辑器日志(调用方以多种写法取同一个日志)
    /// </summary>
    public static class LogHelper
    {
        private static readonly MyLogParent mLog = new MyLogParent(MyLogParent.DefaultLogLevel, "Editor");

        public static ILog Print
        {
            get { return mLog.Print; }
        }

        public static MyLogParent Instance()
        {
            return mLog;
        }

        public static MyLogParent GetInstance()
        {
            return mLog;
        }

        public static MyLogParent GetLog()
        {
            return mLog;
        }

        public static MyLogParent GetLogger()
        {
            return mLog;
        }

        public static void Error(Exception aException)
        {
            mLog.Print.Error(aException);
        }
    }

    /// <summary>
    /// 编辑器日志(EditorLog.Instance().Print)
    /// </summary>
    public static class EditorLog
    {
        public static MyLogParent Instance()
        {
            return LogHelper.Instance();
        }
    }

    /// <summary>
    /// 编辑器日志(NLogHelper.Global.Print)
    /// </summary>
    public static class NLogHelper
    {
        public static MyLogParent Global
        {
            get { return LogHelper.Instance(); }
        }
    }
}
