using Pro.Common.Log;

namespace Custom.Log
{
    /// <summary>
    /// Pro.GardeLio 的日志
    /// </summary>
    public static class MyLog
    {
        private static MyLogParent _Log;

        public static MyLogParent Log
        {
            get
            {
                if (_Log == null)
                {
                    _Log = new MyLogParent(MyLogParent.DefaultLogLevel, "Pro.GardeLio");
                }
                return _Log;
            }
        }
    }
}
