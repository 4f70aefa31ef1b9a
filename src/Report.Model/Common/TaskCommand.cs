using System;
using System.Threading.Tasks;
using Report.Model.CommEnum;

namespace Report.Model.Common
{
    /// <summary>
    /// 一个后台任务: 工作方法在后台线程执行, 进度/完成/取消通过事件通知界面
    /// </summary>
    public class TaskCommand
    {
        #region 委托与事件

        public delegate void WorkEventHandler(TaskCommand aComm, object[] aParams);

        public delegate void CancelEventHandler(TaskCommand aComm);

        public delegate void CompleteEventHandler(TaskCommand aComm, bool? aResult, string aMessage, object aData);

        public delegate void HiddenEventHandler(TaskCommand aComm);

        public delegate void ShowEventHandler(TaskCommand aComm);

        public delegate void ReportValueEventHandler(TaskCommand aComm, double aValue, double aMaxValue, object aData);

        public delegate void ReportMessageEventHandler(TaskCommand aComm, object aData);

        public event CancelEventHandler CancelEvent;

        public event CompleteEventHandler CompleteEvent;

        public event HiddenEventHandler HiddenEvent;

        public event ShowEventHandler ShowEvent;

        public event ReportValueEventHandler ReportValueEvent;

        public event ReportMessageEventHandler ReportMessageEvent;

        #endregion

        private readonly WorkEventHandler mWork;

        public TaskCommand(DBKey aKey, string aTaskName, WorkEventHandler aWork, ETaskType aTaskType = ETaskType.Work, bool? aIsAutoClose = true)
        {
            Key = aKey;
            TaskName = aTaskName;
            mWork = aWork;
            TaskType = aTaskType;
            IsAutoClose = aIsAutoClose;
        }

        #region 属性

        public DBKey Key { get; private set; }

        public string TaskName { get; private set; }

        public ETaskType TaskType { get; private set; }

        /// <summary>
        /// 完成后自动关闭(null: 成功时关闭)
        /// </summary>
        public bool? IsAutoClose { get; private set; }

        public bool IsCancel { get; set; }

        public bool IsComplate { get; private set; }

        public bool IsExcute { get; private set; }

        public double CurrrentValue { get; private set; }

        public double MaxValue { get; private set; }

        /// <summary>
        /// 任务结果数据
        /// </summary>
        public object Data { get; set; }

        public object[] Params { get; private set; }

        #endregion

        #region 执行

        /// <summary>
        /// 在后台线程执行工作方法
        /// </summary>
        public void AsynExcute(object[] aParams)
        {
            Params = aParams;
            IsExcute = true;
            Task.Run(() =>
            {
                try
                {
                    mWork(this, aParams);
                }
                catch (Exception ex)
                {
                    Log.MyLog.Log.Print.Error(ex);
                    if (!IsComplate) Complate(false, ex.Message);
                }
            });
        }

        /// <summary>
        /// 报告进度
        /// </summary>
        public void ReportValue(double aValue, double aMaxValue, object aData = null)
        {
            CurrrentValue = aValue;
            MaxValue = aMaxValue;
            ReportValueEvent?.Invoke(this, aValue, aMaxValue, aData);
        }

        /// <summary>
        /// 完成
        /// </summary>
        public void Complate(bool? aResult, object aData = null)
        {
            IsComplate = true;
            CompleteEvent?.Invoke(this, aResult, aData as string, aData);
        }

        public void Cancel()
        {
            IsCancel = true;
            CancelEvent?.Invoke(this);
        }

        public void Show()
        {
            ShowEvent?.Invoke(this);
        }

        #endregion
    }
}
