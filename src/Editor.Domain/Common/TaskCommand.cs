using System;
using System.Threading;
using Editor.Domain.CommEnum;

namespace Editor.Domain.Common
{
    /// <summary>
    /// 任务命令: 工作方法在线程池中执行(AsynExcute)或同步执行(Excute),
    /// 经事件报告进度、消息、显示/隐藏、取消与完成
    /// </summary>
    public class TaskCommand
    {
        #region Define

        public delegate void WorkEventHandler(TaskCommand aTask, object[] aParams);

        public delegate void CancelEventHandler(TaskCommand aTask);

        public delegate void CompleteEventHandler(TaskCommand aTask, bool? aResult, string aMessage, object aData);

        public delegate void HiddenEventHandler(TaskCommand aTask);

        public delegate void ShowEventHandler(TaskCommand aTask);

        public delegate void ReportValueEventHandler(TaskCommand aTask, double aValue, double aMaxValue, object aData);

        public delegate void ReportMessageEventHandler(TaskCommand aTask, object aMessage);

        public event CancelEventHandler CancelEvent;

        public event CompleteEventHandler CompleteEvent;

        public event HiddenEventHandler HiddenEvent;

        public event ShowEventHandler ShowEvent;

        public event ReportValueEventHandler ReportValueEvent;

        public event ReportMessageEventHandler ReportMessageEvent;

        private readonly WorkEventHandler mWork;

        private readonly object mLock = new object();

        #endregion

        public TaskCommand(DBKey aKey, string aTaskName, WorkEventHandler aWork, ETaskType aTaskType, bool? aIsAutoClose = true)
        {
            Key = aKey;
            TaskName = aTaskName;
            mWork = aWork;
            TaskType = aTaskType;
            IsAutoClose = aIsAutoClose;
            TaskUuid = Guid.NewGuid().ToString();
        }

        #region Property

        public DBKey Key { get; private set; }

        public string TaskName { get; private set; }

        public string TaskUuid { get; private set; }

        public ETaskType TaskType { get; private set; }

        /// <summary>
        /// 完成后自动关闭进度窗口
        /// </summary>
        public bool? IsAutoClose { get; set; }

        public bool IsExcute { get; private set; }

        public bool IsCancel { get; set; }

        public bool IsComplate { get; private set; }

        public bool IsHidden { get; private set; }

        public double CurrrentValue { get; private set; }

        public double MaxValue { get; private set; }

        /// <summary>
        /// 完成时的结果、消息、数据
        /// </summary>
        public bool? Result { get; private set; }

        public string Message { get; private set; }

        public object Data { get; private set; }

        /// <summary>
        /// 调用方附带的数据
        /// </summary>
        public object Tag { get; set; }

        #endregion

        #region Method

        /// <summary>
        /// 同步执行
        /// </summary>
        public void Excute(params object[] aParams)
        {
            IsExcute = true;
            Work(aParams);
        }

        /// <summary>
        /// 在线程池中执行
        /// </summary>
        public void AsynExcute(params object[] aParams)
        {
            IsExcute = true;
            ThreadPool.QueueUserWorkItem(o => Work(aParams));
        }

        private void Work(object[] aParams)
        {
            try
            {
                if (mWork != null) mWork(this, aParams);
            }
            catch (Exception ex)
            {
                Log.LogHelper.LogWindow.Print.Error(ex);
                Complate(false, null, ex.Message);
            }
        }

        /// <summary>
        /// 完成(只报告一次)
        /// </summary>
        public void Complate(bool? aResult = true, object aData = null, string aMessage = null)
        {
            lock (mLock)
            {
                if (IsComplate) return;
                IsComplate = true;
            }
            Result = aResult;
            Data = aData;
            Message = aMessage;
            if (CompleteEvent != null) CompleteEvent(this, aResult, aMessage, aData);
        }

        /// <summary>
        /// 取消: 工作方法读 IsCancel 后结束
        /// </summary>
        public void Cancel()
        {
            IsCancel = true;
            if (CancelEvent != null) CancelEvent(this);
        }

        /// <summary>
        /// 转入后台
        /// </summary>
        public void Hidden()
        {
            IsHidden = true;
            if (HiddenEvent != null) HiddenEvent(this);
        }

        /// <summary>
        /// 从后台返回前台
        /// </summary>
        public void Show()
        {
            IsHidden = false;
            if (ShowEvent != null) ShowEvent(this);
        }

        /// <summary>
        /// 报告进度
        /// </summary>
        public void ReportValue(double aValue, double aMaxValue, object aData = null)
        {
            CurrrentValue = aValue;
            MaxValue = aMaxValue;
            if (ReportValueEvent != null) ReportValueEvent(this, aValue, aMaxValue, aData);
        }

        /// <summary>
        /// 报告消息
        /// </summary>
        public void ReportMessage(object aMessage)
        {
            if (ReportMessageEvent != null) ReportMessageEvent(this, aMessage);
        }

        #endregion
    }
}
