using Pro.Common.Log;

namespace Editor.Domain.Log
{
    /// <summary>
    /// 编辑器界面的日志
    /// </summary>
    public static class LogHelper
    {
        public static readonly MyLogParent LogWindow = new MyLogParent(MyLogParent.DefaultLogLevel, "Editor.Window");
    }
}
