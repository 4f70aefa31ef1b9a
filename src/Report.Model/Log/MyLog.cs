using Pro.Common.Log;

namespace Report.Model.Log
{
    /// <summary>
    /// 报告模块日志
    /// </summary>
    public class MyLog
    {
        private static MyLogParent _Log;

        public static MyLogParent Log
        {
            get
            {
                if (_Log == null)
                {
                    _Log = new MyLogParent(MyLogParent.DefaultLogLevel, "Report");
                }
                return _Log;
            }
            set
            {
                _Log = value;
            }
        }
    }
}
