using Pro.Common.Log;

namespace Pro.Common
{
    /// <summary>
    /// 异常日志(ExceptionManager.Print)
    /// </summary>
    public static class ExceptionManager
    {
        private static MyLogParent mLog;

        public static log4net.ILog Print
        {
            get { return (mLog ?? (mLog = new MyLogParent(MyLogParent.DefaultLogLevel, "Exception"))).Print; }
        }
    }

    /// <summary>
    /// 通用常量与默认日志: OID / Text 为下拉框项(CommonControlItem)的值与显示列
    /// </summary>
    public static class GlobalUtils
    {
        public const string OID = "Value";

        public const string Text = "Text";

        private static MyLogParent mLog;

        public static MyLogParent DefaultFactory()
        {
            return mLog ?? (mLog = new MyLogParent(MyLogParent.DefaultLogLevel, "Default"));
        }
    }
}
