using System;
using log4net;
using Pro.Common.Log;

// 第一版各文件以不同的名称取用同一个编辑器日志(Editor.Domain.Common.LogHelper); 这里给出这些名称。
namespace Editor.Application
{
    internal static class EditorLogs
    {
        internal static MyLogParent Log
        {
            get { return Editor.Domain.Common.LogHelper.Instance(); }
        }
    }

    public static class LogManager
    {
        public static ILog Print { get { return EditorLogs.Log.Print; } }

        public static MyLogParent GetLogger() { return EditorLogs.Log; }

        public static void Error(Exception aException) { EditorLogs.Log.Print.Error(aException); }
    }

    public static class LogService { public static ILog Print { get { return EditorLogs.Log.Print; } } }

    public static class AppLogger { public static MyLogParent GetInstance() { return EditorLogs.Log; } }

    public static class LoggerHelper { public static MyLogParent GetLogger() { return EditorLogs.Log; } }

    public static class ULogger { public static MyLogParent GetLogger() { return EditorLogs.Log; } }

    public static class ExceptionLog { public static ILog Log { get { return EditorLogs.Log.Print; } } }

    /// <summary>
    /// 360 版本的界面(电话编辑只在此版本中使用)与其编辑日志
    /// </summary>
    public static class QH360
    {
        public static class WindowVersion
        {
            public const int QH = 1;

            public static int Current = QH;
        }

        public static class LogHelper { public static ILog EditLog { get { return EditorLogs.Log.Print; } } }
    }
}

namespace Editor.Application.Command
{
    internal static class Log { public static ILog Print { get { return EditorLogs.Log.Print; } } }
}

namespace Editor.Application.Operate.Advanced
{
    internal static class Log { public static MyLogParent GetLog() { return EditorLogs.Log; } }
}
