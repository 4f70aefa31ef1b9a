/*
 * Holds a shared log level for this library and creates one MyLogParent logger named "ExControls"
 * on the first read of Log, unless one was assigned before that.
 */
using Pro.Common.Log;

namespace Pro.ExControls.Log
{
    public class ExLog
    {
        private static LogLevel _logLevel = MyLogParent.DefaultLogLevel;
        public static LogLevel LogLevel
        {
            get { return ExLog._logLevel; }
            set { ExLog._logLevel = value; }
        }

        /// <summary>
        /// LogLevel is passed in only when the logger is created here. Later changes to LogLevel
        /// are not forwarded to an existing logger.
        /// </summary>
        static private MyLogParent _log = null;
        /// <summary>
        /// Logger
        /// </summary>
        static public MyLogParent Log
        {
            get
            {
                if (null == _log)
                    _log = new MyLogParent(LogLevel, "ExControls");
                return ExLog._log;
            }
            set { ExLog._log = value; }
        }
    }
}
