using Pro.Common.Log;

namespace Editor.Application.Common
{
    /// <summary>
    /// 编辑器界面的运行日志(AppRuntime.GetInstance().Print)
    /// </summary>
    public static class AppRuntime
    {
        public static MyLogParent GetInstance()
        {
            return Editor.Domain.Common.LogHelper.Instance();
        }
    }
}
