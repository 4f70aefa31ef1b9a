using Pro.Common.Log;

namespace Editor.BLL.Log
{
    /// <summary>
    /// 业务层的日志
    /// </summary>
    public static class LogHelper
    {
        public static readonly MyLogParent Instance = new MyLogParent(MyLogParent.DefaultLogLevel, "Editor.BLL");
    }
}
