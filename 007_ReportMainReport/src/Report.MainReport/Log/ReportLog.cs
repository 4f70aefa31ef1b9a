/*
 * Holds a shared report logger: the first read of Report creates a MyLogParent named
 * "Report.MainReport" with the LogLevel current at that moment, then keeps returning that same
 * instance.
 */
using Pro.Common.Log;

namespace Report.MainReport.Log
{
    /// <summary>
    /// 日志
    /// </summary>
    public class ReportLog
    {
        #region 字段、属性、构造函数
        /// <summary>
        /// 日志级别
        /// </summary>
        static LogLevel defaultLogLevel = MyLogParent.DefaultLogLevel;
        /// <summary>
        /// 日志级别
        /// </summary>
        public static LogLevel LogLevel { get { return defaultLogLevel; } set { defaultLogLevel = value; } }
        static MyLogParent _ReportLog;
        /// <summary>
        /// 统计报表日志
        /// </summary>
        public static MyLogParent Report
        {
            get
            {
                // Setting Report to null makes the next read build a new logger with whatever
                // LogLevel holds then.
                if (_ReportLog == null)
                {
                    _ReportLog = new MyLogParent(LogLevel, "Report.MainReport");
                }
                return _ReportLog;
            }
            set { _ReportLog = value; }
        }
        #endregion
    }
}
