using log4net;
using Pro.Common.Log;

namespace Editor.Application.Manager
{
    /// <summary>
    /// 编辑器管理类的日志(MainManager.CommLog.Print, MainManager.Instance.OperateLogger)
    /// </summary>
    public partial class MainManager
    {
        private static readonly MainManager mInstance = new MainManager();

        public static MainManager Instance
        {
            get { return mInstance; }
        }

        public static MyLogParent CommLog
        {
            get { return Editor.Domain.Common.LogHelper.Instance(); }
        }

        /// <summary>
        /// 操作日志
        /// </summary>
        public ILog OperateLogger
        {
            get { return Editor.Domain.Common.LogHelper.Print; }
        }
    }
}
