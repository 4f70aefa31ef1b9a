using log4net;

namespace Pro.EditorQH360Enterprise.Common
{
    /// <summary>
    /// 壳子的日志(LogContext)
    /// </summary>
    internal static class Log4Neters
    {
        public static ILog Print
        {
            get { return Logging.LogContext.GetLogParent().Print; }
        }
    }
}
