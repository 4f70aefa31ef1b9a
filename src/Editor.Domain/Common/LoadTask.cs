using System;
using System.Threading;
using Pro.Common.Log;

namespace Editor.Domain.Common
{
    /// <summary>
    /// 后台加载任务: 在线程池中执行, 完成时触发 CompleteEvent(结果, 消息)
    /// </summary>
    public class LoadTask
    {
        #region Define

        public delegate void CancelEventHandler(LoadTask aTask);

        public delegate void CompleteEventHandler(LoadTask aTask, bool? aResult, string aMessage);

        public event CancelEventHandler CancelEvent;

        public event CompleteEventHandler CompleteEvent;

        private static readonly MyLogParent Log = new MyLogParent(MyLogParent.DefaultLogLevel, "Editor.Domain");

        /// <summary>
        /// 工作内容: 返回结果, 可设置 Message
        /// </summary>
        private readonly Func<LoadTask, object[], bool?> _Work;

        #endregion

        public LoadTask(Func<LoadTask, object[], bool?> aWork)
        {
            _Work = aWork;
        }

        #region Property

        public bool IsCancel { get; private set; }

        public bool IsComplate { get; private set; }

        /// <summary>
        /// 完成时的消息
        /// </summary>
        public string Message { get; set; }

        #endregion

        #region Method

        /// <summary>
        /// 异步执行
        /// </summary>
        public void AsynExcute(params object[] aParams)
        {
            ThreadPool.QueueUserWorkItem(o =>
            {
                bool? aResult = false;
                try
                {
                    aResult = _Work(this, aParams);
                }
                catch (Exception ex)
                {
                    Log.Print.Error(ex);
                    Message = ex.Message;
                }
                IsComplate = true;
                if (CompleteEvent != null) CompleteEvent(this, aResult, Message);
            });
        }

        /// <summary>
        /// 取消
        /// </summary>
        public void Cancel()
        {
            IsCancel = true;
            if (CancelEvent != null) CancelEvent(this);
        }

        #endregion
    }
}
