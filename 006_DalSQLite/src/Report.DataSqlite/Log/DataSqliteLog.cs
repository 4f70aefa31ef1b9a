/*
 * Gives the Report.DataSqlite component one shared MyLogParent logger, created on the first read
 * of DataSqlite with whatever LogLevel is set at that moment.
 */
using Pro.Common.Log;

namespace Report.DataSqlite.Log
{
    public class DataSqliteLog 
    {
        #region Declare
        private static LogLevel defaultLogLevel = MyLogParent.DefaultLogLevel;
        private static MyLogParent _DataSqliteLog;
        #endregion

        #region Static Properties
        public static LogLevel LogLevel
        {
            get { return defaultLogLevel; }
            set { defaultLogLevel = value; }
        }
        public static MyLogParent DataSqlite
        {
            get
            {
                // The setter may replace the logger or reset it to null, in which case the next
                // read builds a new one.
                if (_DataSqliteLog == null)
                {
                    _DataSqliteLog = new MyLogParent(LogLevel, "Report.DataSqlite");
                }
                return _DataSqliteLog;
            }
            set
            {
                _DataSqliteLog = value;
            }
        }
        #endregion

    }
}
