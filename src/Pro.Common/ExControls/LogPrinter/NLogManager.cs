using log4net;
using Pro.Common.Log;

namespace Pro.ExControls.LogPrinter
{
    /// <summary>
    /// 界面日志
    /// </summary>
    public class NLogManager
    {
        private static MyLogParent _Log;

        /// <summary>
        /// 输出
        /// </summary>
        public static ILog Print
        {
            get { return (_Log ?? (_Log = new MyLogParent(MyLogParent.DefaultLogLevel, "ExControls"))).Print; }
        }
    }
}
