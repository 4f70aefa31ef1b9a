using Pro.Common.Log;

namespace Report.Bll.Log
{
    public class BllLog
    {
        #region Declare
        private static LogLevel defaultLogLevel = MyLogParent.DefaultLogLevel;
        private static MyLogParent _BllLog;
        #endregion

        #region Static Properties
        public static LogLevel LogLevel
        {
            get { return defaultLogLevel; }
            set { defaultLogLevel = value; }
        }
        public static MyLogParent Bll
        {
            get
            {
                if (_BllLog == null)
                {
                    _BllLog = new MyLogParent(LogLevel, "Report.Bll");
                }
                return _BllLog;
            }
            set
            {
                _BllLog = value;
            }
        }
        #endregion
    }
}
