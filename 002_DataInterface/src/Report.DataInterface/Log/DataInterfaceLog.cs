/*
 * Keeps one static logger for the data interface, created on first read under the name
 * Report.DataInterface.
 */
using Pro.Common.Log;

namespace Report.DataInterface.Log
{
    public class DataInterfaceLog
    {
        private static MyLogParent _DataInterfaceLog;

        private static LogLevel defaultLogLevel = MyLogParent.DefaultLogLevel;

        public static LogLevel LogLevel
        {
            get { return defaultLogLevel; }
            set { defaultLogLevel = value; }
        }

        public static MyLogParent DataInterface
        {
            get
            {
                // The level is read only when the logger is built, so changing LogLevel afterwards
                // does not rebuild it; assigning null through the setter makes the next read
                // create a new one.
                if (_DataInterfaceLog == null)
                {
                    _DataInterfaceLog = new MyLogParent(LogLevel, "Report.DataInterface");
                }
                return _DataInterfaceLog;
            }
            set
            {
                _DataInterfaceLog = value;
            }
        }
    }
}
