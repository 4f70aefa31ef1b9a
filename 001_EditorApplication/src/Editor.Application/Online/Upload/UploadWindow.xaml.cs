/*
 * Runs a three-step upload popup in which the user selects data, checks it, and then uploads it as
 * a background task while the window shows progress. InitForm connects the child views' callbacks.
 * It starts at the selection step, or goes straight to the check step when the caller already
 * supplied a data type. UploadCheck_Upload creates a TaskCommand whose worker, UploadWork, runs
 * UploadWorkHelper. The task's progress events fill mResultDic and the latest progress values,
 * which reach the work view either directly or through a self-rescheduling one-shot timer. mStep
 * and mTaskStatus, written from both the UI and the task thread, decide what closing the window
 * does.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;
using Editor.Application.Manager;
using Editor.Domain.Common;
using Editor.Domain.Config;
using Editor.Domain.Common.Upload;
using Editor.BLL.Factory;
using Editor.BLL.Online.Upload;
using Editor.Domain.CommEnum;
using System.Threading;
using Pro.Common;
using Pro.ExControls.Windows;
using Editor.Domain.Common.StringCache;
using Editor.Domain.Common.Tracking;
using Jwsem.Tracking;
using Jwsem.Tracking.model;

namespace Editor.Application.Online.Upload
{
    public partial class UploadWindow : PopupWindow
    {
        /// <summary>
        /// The current wizard step. UploadWindow_Closing switches on it to decide whether closing
        /// must cancel a check, cancel or complete the upload task, or do nothing.
        /// </summary>
        private EUploadStep mStep;
        private DBKey mKey;
        /// <summary>
        /// Stays null until UploadCheck_Upload creates the task. Every Work-step path and the timer
        /// callback dereference it.
        /// </summary>
        private TaskCommand mTaskCommand;//上传任务
        private UploadSelectInfo mSelectInfo;//选择数据范围

        //用于检验任务的状态
        //控制取消任务时的发送请求
        //从完成任务后的客管通知
        public ETaskStatus mTaskStatus;
        //任务结果
        public bool? mTaskResult = false;
        //间隔  0是不产生缓存数据(发送)
        int mProgressBarReportDelay = EditorConfig.ProgressBarReportDelay;
        //上传时每隔一个时间刷新一次结果
        Timer mReportTimer;
        //工作进度的时间间隔
        double mWorkProgressTime;
        /// <summary>
        /// Together with gWorkProgressPercentage, this holds the last values pushed to the view.
        /// Starting at -1 means the first timer tick pushes the reported values unless they are
        /// also exactly -1.
        /// </summary>
        double gWorkProgressTime = -1;
        //工作进度比重
        double mWorkProgressPercentage;
        double gWorkProgressPercentage = -1;
        /// <summary>
        /// 用于存储数据结果的集合
        /// </summary>
        ConcurrentDictionary<EUploadDataType, UploadWorkProgressResult> mResultDic = new ConcurrentDictionary<EUploadDataType, UploadWorkProgressResult>();
        /// <summary>
        /// 用于存储的复用字符串
        /// </summary>
        StringReference stringBuffer;

        /// <summary>
        /// InitForm runs after InitializeComponent because it wires and toggles the named child
        /// controls created there.
        /// </summary>
        public UploadWindow(DBKey aKey, UploadSelectInfo aSelectInfo)
        {
            mTaskResult = false;
            mKey = aKey;
            mSelectInfo = aSelectInfo;
            InitializeComponent();
            InitForm();
        }

        #region 方法

        /// <summary>
        /// Hooks the Closing handler and the callbacks of the three step views, then picks the
        /// starting step. Exceptions are logged and swallowed, so a failure here leaves the window
        /// open with only part of this wiring done.
        /// </summary>
        private void InitForm()
        {
            try
            {
                stringBuffer = new StringReference();
                this.Closing += UploadWindow_Closing;
                MyUploadSelect.UploadSelect_Cancel = UploadSelect_Cancel;
                MyUploadSelect.UploadSelect_Check = UploadSelect_Check;
                MyUploadCheck.UploadCheck_Cancel = UploadCheck_Cancel;
                MyUploadCheck.UploadCheck_Previous = UploadCheck_Previous;
                MyUploadCheck.UploadCheck_Upload = UploadCheck_Upload;
                MyUploadCheck.mOwner = this;
                MyUploadWork.Visibility = System.Windows.Visibility.Collapsed;
                MyUploadWork.button_Change.Click += button_QuitAccount_Click;
                MyUploadWork.button_CsvFailMessage.Click += button_CsvFailMessage_Click;
                MyUploadWork.button_Cancel.Click += button_Cancel_Click;
                MyUploadWork.button_Complate.Click += button_Complate_Click;
                MyUploadWork.ErrorMessageFun = UploadWork_ShowErrorMessage;
                //判断从哪个页面打开
                if (mSelectInfo.DataType == EDataType.None)
                {
                    // EDataType.None means no data was preselected, so the user starts at the
                    // selection view and it loads the data for mKey.
                    mStep = EUploadStep.Select;
                    ToChangeControl();
                    MyUploadSelect.ToLoadData(mKey);
                }
                else
                {
                    // With a preselected type, the selection step is skipped and Previous is
                    // hidden, so the check view has no way back to a selection view that never
                    // loaded.
                    mStep = EUploadStep.Check;
                    MyUploadCheck.Button_Previous.Visibility = System.Windows.Visibility.Collapsed;
                    ToCenterControl();
                    var aSelect = new UploadSelectResult();
                    aSelect.DataType = mSelectInfo.DataType;
                    aSelect.UuidList = new List<long>();
                    // A null UUID array leaves UuidList empty rather than null when it is passed
                    // to FillData.
                    if (mSelectInfo.UUID != null) aSelect.UuidList.AddRange(mSelectInfo.UUID);
                    MyUploadCheck.FillData(mKey, stringBuffer, aSelect);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// Decides per step whether the close goes ahead. Setting e.Cancel keeps the window open,
        /// for example while an upload cancel is still being processed.
        /// </summary>
        private void UploadWindow_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                switch (mStep)
                {
                    case EUploadStep.Check:
                        // At the check step, only a running check is cancelled; otherwise the
                        // window just closes.
                        if (MyUploadCheck.mTaskStatus == ETaskStatus.Running)
                        {
                            MyUploadCheck.CancelWork();
                        }
                        break;
                    case EUploadStep.Work:
                        switch (mTaskStatus)
                        {
                            case ETaskStatus.Waiting://等待--直接关闭
                                // A task that has not started running is completed with a false
                                // result when the window closes.
                                mTaskCommand.Complate(false);
                                break;
                            case ETaskStatus.Running:
                                //完成任务，按钮丢失
                                if (mTaskCommand.IsCancel)
                                {
                                    // Once a cancel has been requested, further closes go through
                                    // without asking again.
                                    break;
                                }
                                if (MessageDialog.Show("客户端正在上传数据，若退出任务需要向服务器发送取消请求。是否要退出任务", "退出任务", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                                {
                                    // mTaskStatus is set to Complete by UploadWork on the task
                                    // thread. It is re-read here because the upload can finish
                                    // while the Yes/No dialog is open, and then the task is
                                    // completed instead of cancelled.
                                    if (mTaskStatus == ETaskStatus.Complete)//防止最后一步报错
                                    {
                                        mTaskCommand.Complate(mTaskResult);
                                        break;
                                    }
                                    // The window stays open after Cancel. ShowUpload closes it
                                    // once UploadWork finishes with IsCancel set. Disabling the
                                    // Complete and Change buttons stops the user from closing or
                                    // switching account during the cancel.
                                    e.Cancel = true;
                                    mTaskCommand.Cancel();
                                    MyUploadWork.button_Complate.IsEnabled = false;
                                    MyUploadWork.button_Change.IsEnabled = false;
                                }
                                else
                                {
                                    // Answering No leaves the upload running and the window open.
                                    e.Cancel = true;
                                }
                                break;
                            case ETaskStatus.Complete:
                                // Passes the upload's own result, which UploadWork stored from
                                // UploadWorkHelper.Upload, to the task.
                                mTaskCommand.Complate(mTaskResult);
                                break;
                            default:
                                break;
                        }
                        break;
                    case EUploadStep.Select:
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }
        #endregion

        #region 界面事件

        /// <summary>
        /// Both this button and Complete only call Close, so UploadWindow_Closing decides what
        /// happens to a running or finished task.
        /// </summary>
        private void button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                InvokeHelper.InvokeOnCheck(this, ToSelfViewClose);
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }


        private void button_Complate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                InvokeHelper.InvokeOnCheck(this, ToMainViewClose);
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }



        /// <summary>
        /// Merges the error items of every data type into one report. The window opens whenever
        /// mResultDic has entries, even if the merged list is empty.
        /// </summary>
        private void button_CsvFailMessage_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                //如果数量相同！
                if (mResultDic.Count > 0)
                {
                    List<UploadWorkErrorItem> aTemp = new List<UploadWorkErrorItem>();
                    foreach (var item in mResultDic.Values)
                    {
                        if (item.Errors != null && item.Errors.Count > 0)
                        {
                            aTemp.AddRange(item.Errors);
                        }
                    }
                    new UploadWorkErrorWindow("上传错误信息报告", aTemp) { Owner = this, WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner }.ShowDialog();
                }

            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// Runs only when the account window returns true. This window is hidden, the current task
        /// is handed to MainManager as a background task, and any task already registered for the
        /// chosen account is brought back.
        /// </summary>
        private void button_QuitAccount_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                long aAccountID = 0;
                if (MainManager.ToShowAccountWindow(out aAccountID))
                {
                    TrackingManager.Click(EModuleCode.上传窗口, 150, "退出账户", EDepth.方法调用);
                    //更换账户后要暂时隐藏窗口
                    ToHiddenSelf();
                    MainManager.AddBackTask(mTaskCommand);
                    // Tasks are looked up by a DBKey built from the account id as a string with
                    // EDBType.Account.
                    TaskCommand aTask = Manager.CommandManager.GetCommand(new DBKey() { Key = aAccountID.ToString(), DBType = EDBType.Account });
                    if (aTask != null)
                    {
                        MainManager.ReturenBackTask(aTask);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }
        #endregion

        #region 界面一级方法

        /// <summary>
        /// 跳转到选择界面
        /// </summary>
        private void ToChangeControl()
        {
            try
            {
                // The three step switches (this one, ToCenterControl and ToLastControl) go through
                // InvokeHelper.Invoke. Close, show and hide go through InvokeHelper.InvokeOnCheck
                // instead.
                InvokeHelper.Invoke(this, SelectTwoViewShow);
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// 跳转到数据步骤界面
        /// 显示
        /// </summary>
        private void ToCenterControl()
        {
            try
            {
                InvokeHelper.Invoke(this, CheckTwoViewShow);
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// 跳转到完成步骤界面
        /// </summary>
        private void ToLastControl()
        {
            try
            {
                InvokeHelper.Invoke(this, FinishTwoViewShow);
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }
        /// <summary>
        /// 当任务完成时的动作
        /// </summary>
        /// <param name="state"></param>
        private void ToCompleteWindow(object state)
        {
            // Takes an object argument so it fits ThreadPool.QueueUserWorkItem in ShowEvent.
            // ToShow calls ShowDialog, which does not return until the window closes.
            try
            {
                InvokeHelper.InvokeOnCheck(this, ToShow);
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        private void ToHiddenSelf()
        {
            // Used after an account switch; the task keeps running while the window is hidden.
            try
            {
                InvokeHelper.InvokeOnCheck(this, ToHide);
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        void rebackProgressResult(object state)
        {
            // Callback of the one-shot report timer. It pushes values to the view only when time
            // or percentage changed since the last push, so idle ticks cost nothing.
            try
            {
                if (mWorkProgressTime != gWorkProgressTime || mWorkProgressPercentage != gWorkProgressPercentage)
                {
                    //保证提交最后一个数据
                    ToProgressValue();
                    OperationProgressResult();
                }
                // The finally block still runs after this return, so the timer is rescheduled
                // whether or not anything was pushed.
                return;
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
            finally
            {
                // Re-arms the timer for one more tick after mProgressBarReportDelay milliseconds,
                // with period -1 so it never repeats by itself. Once the task is cancelled or
                // complete, the timer is left idle.
                if (!mTaskCommand.IsCancel && !mTaskCommand.IsComplate)
                {
                    mReportTimer.Change(mProgressBarReportDelay, -1);
                }
            }
        }

        private void ToProgressValue()
        {
            // The last-pushed copies are updated only after SetProgressValue succeeds, so a failed
            // push is retried on the next tick.
            try
            {
                MyUploadWork.SetProgressValue(mWorkProgressTime, mWorkProgressPercentage);
                gWorkProgressTime = mWorkProgressTime;
                gWorkProgressPercentage = mWorkProgressPercentage;
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// 操作显示数据
        /// </summary>
        void OperationProgressResult()
        {
            try
            {
                // Sends each data type's success, fail and ignore counters to the work view. Null
                // entries are skipped.
                foreach (UploadWorkProgressResult aResult in mResultDic.Values)
                {
                    if (aResult == null)
                    {
                        continue;
                    }
                    MyUploadWork.SetProgressData(aResult.DataType, aResult.SuccessCount, aResult.FailCount, aResult.IgnoreCount);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// 设置数据的总数
        /// </summary>
        void ToInitTotalProgressResult()
        {
            try
            {
                // Called once from UploadWork right after AddProgressResultDic, so the view knows
                // each type's total before any progress arrives.
                foreach (UploadWorkProgressResult aResult in mResultDic.Values)
                {
                    if (aResult == null)
                    {
                        continue;
                    }
                    MyUploadWork.SetDataTotal(aResult.DataType, aResult.TotalCount);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// 初始集合，用于记录结果数据
        /// </summary>
        /// <param name="aUploadResult">记录检查数据得到的总数</param>
        void AddProgressResultDic(UploadCheckResult aUploadResult)
        {
            // Each data type's total is the sum of the item counts across all its inner entries.
            // For example, one type whose two inner entries hold 3 and 5 items gets TotalCount 8.
            // Every type in the check result gets an entry, including types whose sum is 0.
            try
            {
                //记录data和总数
                foreach (var item in aUploadResult.Result)
                {
                    var aDataType = item.Key;
                    int aCount = 0;
                    foreach (var atag in item.Value)
                    {
                        aCount += atag.Value.Count;
                    }
                    // An existing entry is left as it is, keeping its counters and TotalCount.
                    if (!mResultDic.ContainsKey(aDataType))
                    {
                        mResultDic[aDataType] = new UploadWorkProgressResult();
                        mResultDic[aDataType].DataType = aDataType;
                        mResultDic[aDataType].TotalCount = aCount;
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }
        #endregion

        #region 界面二级方法

        /// <summary>
        /// 模拟跳转第一个页面中数据的方法
        /// </summary>
        private void CheckTwoViewShow()
        {
            // Step 2: the first two step labels are checked, the bar shows 2, and only the check
            // view is visible.
            Label_N2.IsChecked = true;
            Label_N1.IsChecked = true;
            Label_N3.IsChecked = false;
            this.aProgressBar.Value = 2;
            MyUploadSelect.Visibility = System.Windows.Visibility.Collapsed;
            MyUploadCheck.Visibility = System.Windows.Visibility.Visible;
            MyUploadWork.Visibility = System.Windows.Visibility.Collapsed;
        }
        /// <summary>
        ///  模拟跳转第二个页面中数据的方法
        /// </summary>
        private void SelectTwoViewShow()
        {
            // Step 1: only the first label is checked and only the selection view is visible.
            Label_N1.IsChecked = true;
            Label_N2.IsChecked = false;
            Label_N3.IsChecked = false;
            this.aProgressBar.Value = 1;
            MyUploadSelect.Visibility = System.Windows.Visibility.Visible;
            MyUploadCheck.Visibility = System.Windows.Visibility.Collapsed;
            MyUploadWork.Visibility = System.Windows.Visibility.Collapsed;
        }
        /// <summary>
        ///  模拟跳转第三个页面中数据的方法
        /// </summary>
        private void FinishTwoViewShow()
        {
            // Step 3: all labels are checked and only the work view is visible.
            Label_N1.IsChecked = true;
            Label_N2.IsChecked = true;
            Label_N3.IsChecked = true;
            this.aProgressBar.Value = 3;
            MyUploadSelect.Visibility = System.Windows.Visibility.Collapsed;
            MyUploadCheck.Visibility = System.Windows.Visibility.Collapsed;
            MyUploadWork.Visibility = System.Windows.Visibility.Visible;
        }

        void ToSelfViewClose()
        {
            // Both close helpers end in Close, which raises Closing and so runs
            // UploadWindow_Closing.
            this.Close();
        }

        void ToMainViewClose()
        {
            this.Close();
        }

        /// <summary>
        /// 方法的封装-当任务完成时应该有的操作
        /// </summary>
        void ToShow()
        {
            // Modal show. It blocks whichever thread runs it until the window closes, which is why
            // ShowEvent queues it to the thread pool.
            this.ShowDialog();
        }

        void ToHide()
        {
            this.Hide();
        }

        #endregion

        #region UploadSelect的委托方法

        /// <summary>
        /// 验证过后-》
        /// </summary>
        /// <param name="aSelectResult"></param>
        void UploadSelect_Check(UploadSelectResult aSelectResult)
        {
            try
            {
                // mStep changes before the check view is filled, so a close during the check hits
                // the Check branch. The shared stringBuffer is passed into the check view.
                mStep = EUploadStep.Check;
                ToCenterControl();
                MyUploadCheck.FillData(mKey, stringBuffer, aSelectResult);
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }
        void UploadSelect_Cancel()
        {
            // At the selection step, UploadWindow_Closing does nothing extra, so the window simply
            // closes.
            try
            {
                this.Close();
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }
        #endregion

        #region UploadCheck的委托方法

        void UploadCheck_Upload(UploadCheckResult aCheckResult)
        {
            try
            {
                // The step and Running status are set, and every task event is subscribed, before
                // AsynExcute. The task is started last. Key and check result are passed by
                // position, and UploadWork unpacks them as index 0 and 1.
                mStep = EUploadStep.Work;
                ToLastControl();
                mTaskStatus = ETaskStatus.Running;
                mTaskCommand = Manager.CommandManager.CreateCommand(mKey, "上传", UploadWork, ETaskType.MainExecute, false);
                mTaskCommand.CancelEvent += CancelEvent;
                mTaskCommand.CompleteEvent += CompleteEvent;
                mTaskCommand.HiddenEvent += HiddenEvent;
                mTaskCommand.ShowEvent += ShowEvent;
                mTaskCommand.ReportValueEvent += ReportValueEvent;
                mTaskCommand.ReportMessageEvent += ReportMessageEvent;
                mTaskCommand.AsynExcute(new object[] { mKey, aCheckResult });
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }
        void UploadCheck_Previous()
        {
            try
            {
                // Only switches views. The selection view is not reloaded, so it keeps its earlier
                // state.
                mStep = EUploadStep.Select;
                ToChangeControl();
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }
        void UploadCheck_Cancel()
        {
            try
            {
                // Raises Closing at the check step, which cancels the check if it is still
                // running.
                this.Close();
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }
        #endregion

        #region UploadWork的委托方法

        void UploadWork_ShowErrorMessage(UploadWorkView aView)
        {
            try
            {
                // Shows only the errors of the clicked view's data type, with the type's attached
                // binder text as the title prefix. A type with no entry in mResultDic shows
                // nothing.
                if (mResultDic.ContainsKey(aView.DataType))
                {
                    new UploadWorkErrorWindow(aView.DataType.GetAttachBinderData() + "上传错误信息报告", mResultDic[aView.DataType].Errors) { Owner = this, WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner }.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }
        #endregion

        /// <summary>
        /// 取消事件
        /// 需要对未完成的任务做出本地通知
        /// </summary>
        /// <param name="command"></param>
        void CancelEvent(TaskCommand command)
        {
            //取消退出 
            MyUploadWork.SetContentLable("用户取消操作中，正在结束后台任务。");
        }
        /// <summary>
        /// 完成事件
        /// </summary>
        /// <param name="command"></param>
        void CompleteEvent(TaskCommand command, bool? result, string moldDBKey, object aTaskState)
        {
            try
            {
                // Stops the cancel, complete and progress handlers but keeps HiddenEvent and
                // ShowEvent attached, so the task can still hide or reshow this window afterwards.
                // Status and result are set at the end of UploadWork, not here.
                mTaskCommand.CancelEvent -= CancelEvent;
                mTaskCommand.CompleteEvent -= CompleteEvent;
                mTaskCommand.ReportValueEvent -= ReportValueEvent;
                mTaskCommand.ReportMessageEvent -= ReportMessageEvent;
                //任务完成的整个状态更换由任务结束后的通知来改变
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }
        /// <summary>
        /// 隐藏事件
        /// 隐藏的条件，是需要切换账户
        /// </summary>
        void HiddenEvent(TaskCommand command)
        {
            try
            {
                // Raised by the task to hide the window; the task itself keeps running.
                InvokeHelper.InvokeOnCheck(this, ToHide);
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// 显示事件
        /// </summary>
        void ShowEvent(TaskCommand command)
        {
            //重新显示窗口
            ThreadPool.QueueUserWorkItem(ToCompleteWindow);
        }

        /// <summary>
        ///  进度报告事件
        /// </summary>
        void ReportValueEvent(TaskCommand command, double nowValue, double totalValue, object aObjetData)
        {
            try
            {
                // Reports arriving after a cancel are dropped, so the counters and bar freeze at
                // the moment of cancelling.
                if (command.IsCancel)
                {
                    return;
                }
                if (aObjetData != null)
                {
                    // isError classifies each item: false counts a success, true counts a failure
                    // and stores its error data, and null counts an ignored item. For example,
                    // reports of false, true and null for one type leave Success=1, Fail=1 and
                    // Ignore=1.
                    var aData = aObjetData as UploadWorkProgressItem;
                    //防止其他的地方没有创建这个数据
                    if (!mResultDic.ContainsKey(aData.DataType))
                    {
                        // Entries created here have TotalCount 0, because AddProgressResultDic
                        // will not overwrite an existing key.
                        mResultDic[aData.DataType] = new UploadWorkProgressResult();
                        mResultDic[aData.DataType].DataType = aData.DataType;
                    }

                    if (aData.isError == false)
                    {
                        mResultDic[aData.DataType].SuccessCount++;
                    }
                    if (aData.isError == true)
                    {
                        mResultDic[aData.DataType].FailCount++;
                        mResultDic[aData.DataType].Errors.Add(aData.ErrorData);
                    }
                    if (aData.isError == null)
                    {
                        mResultDic[aData.DataType].IgnoreCount++;
                    }
                }

                // Only the latest raw values are kept. Reports that arrive between timer ticks
                // overwrite each other, and only the newest is pushed.
                mWorkProgressTime = nowValue;
                mWorkProgressPercentage = totalValue;

                //不刷新缓冲区
                if (mProgressBarReportDelay == 0)
                {
                    // With a delay of 0, every report goes straight to the view and no timer is
                    // created.
                    ToProgressValue();
                    OperationProgressResult();
                }
                else if (mReportTimer == null)
                {
                    //初始化定时器
                    mReportTimer = new Timer(rebackProgressResult, null, -1, -1);
                    // The timer is created disarmed and then fired once immediately. From then on,
                    // rebackProgressResult re-arms itself, and this branch never runs again
                    // because mReportTimer is no longer null.
                    mReportTimer.Change(0, -1);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }
        /// <summary>
        ///  进度报告事件
        /// </summary>
        void ReportMessageEvent(TaskCommand command, object aMessage)
        {
            try
            {
                // Status text from the task is ignored after a cancel. This keeps the cancelling
                // message written by CancelEvent on screen.
                if (command.IsCancel)
                {
                    return;
                }
                if (aMessage != null)
                {
                    MyUploadWork.SetContentLable(aMessage.ToString());

                }
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        #region 主要任务代码块

        /// <summary>
        /// （method）上传
        /// </summary>
        /// <param name="command"></param>
        /// <param name="aTaskState"></param>
        void UploadWork(TaskCommand command, object[] aTaskState)
        {
            // Runs as the task body started by AsynExcute. It fills the per-type totals, runs the
            // upload, flushes the final progress, records tracking statistics, updates the status
            // text, and finally marks the task Complete.
            try
            {
                TrackingManager.Click(EModuleCode.上传窗口, 120, "开始自动上传功能", EDepth.方法调用);

                // Index order matches the object array built in UploadCheck_Upload: key first,
                // then check result.
                DBKey aKey = aTaskState[0] as DBKey;

                UploadCheckResult aPreData = aTaskState[1] as UploadCheckResult;

                //把所有不为0的单类数据加入到统计集合
                AddProgressResultDic(aPreData);
                // Totals are pushed to the view only after mResultDic holds an entry for every
                // checked type.
                ToInitTotalProgressResult();
                UploadWorkHelper aWork = new UploadWorkHelper(command, aKey, aPreData, stringBuffer);
                // Upload's bool? result is kept in mTaskResult, which UploadWindow_Closing later
                // passes to Complate.
                mTaskResult = aWork.Upload();

                //最后补上末尾
                if (mProgressBarReportDelay != 0)
                {
                    // With timer buffering, the last report may not have reached the view. Setting
                    // the current value to the total makes the bar end full; for example, 97 of
                    // 100 becomes 100 of 100 before the final push.
                    mWorkProgressTime = mWorkProgressPercentage;
                    ToProgressValue();
                    OperationProgressResult();
                }

                // The tree selection is captured before any account reselect, so ToSelectAccount
                // can restore it.
                var treeselect = Editor.Application.Manager.MainManager.GetTreeSelectAllIndex();

                //统计数据
                List<TrackingUploadModel> aTrackingUploadList = new List<TrackingUploadModel>();
                // One tracking record per data type, holding its fail, ignore, success and total
                // counts, is serialized into the tracking call below.
                foreach (var item in mResultDic.Values)
                {
                    TrackingUploadModel aModel = new TrackingUploadModel();
                    aModel.DT = item.DataType.ToString();
                    aModel.F = item.FailCount;
                    aModel.I = item.IgnoreCount;
                    aModel.S = item.SuccessCount;
                    aModel.T = item.TotalCount;
                    aTrackingUploadList.Add(aModel);
                }
                if (mTaskResult == true)
                {
                    TrackingManager.Click(EModuleCode.上传窗口, 121, "完成自动上传功能", EDepth.方法调用, JsonHelper.SerializeObject(aTrackingUploadList));
                    MyUploadWork.SetContentLable(EUploadMessageCodeType.Complate.GetAttachBinderData());

                    // The cache is cleared and the account reloaded only when the uploaded key is
                    // the account of the current user.
                    if (Editor.Application.Manager.MainManager.CurrentUser != null && Editor.Application.Manager.MainManager.CurrentUser.PlatformAccountID.ToString() == mKey.Key)
                    {
                        CacheManager.ClearCache(mTaskCommand.Key);
                        Editor.Application.Manager.MainManager.ToSelectAccount(MyConvert.ToLong(mKey.Key), treeselect);
                    }
                }
                else
                {
                    // Any result other than true, whether false or null, is tracked as either
                    // cancelled or failed depending on IsCancel.
                    if (mTaskCommand.IsCancel)
                    {
                        TrackingManager.Click(EModuleCode.上传窗口, 121, "取消完成自动上传功能", EDepth.方法调用, JsonHelper.SerializeObject(aTrackingUploadList));
                    }
                    else
                    {
                        TrackingManager.Click(EModuleCode.上传窗口, 121, "自动上传功能失败", EDepth.方法调用, JsonHelper.SerializeObject(aTrackingUploadList));
                    }
                    MyUploadWork.SetContentLable(EUploadMessageCodeType.Erro.GetAttachBinderData());
                }
                // Set last, so a close during the upload takes the Running branch and a close
                // after it takes the Complete branch.
                mTaskStatus = ETaskStatus.Complete;
                MyUploadWork.SetComplate();

                // Finishes the cancel flow: UploadWindow_Closing kept the window open after
                // Cancel, and ShowUpload now closes it.
                InvokeHelper.InvokeOnCheck(this, ShowUpload);
            }
            catch (Exception ex)
            {
                // On an exception, the task is marked cancelled and completed with false.
                // mTaskStatus is not set to Complete on this path.
                LogHelper.Instance().Print.Error(ex);
                //异常取消任务执行
                command.IsCancel = true;
                command.Complate(false);
            }
        }

        void ShowUpload()
        {
            // Closes only after a cancel. A normal finish leaves the window open so the user can
            // read the results and press Complete.
            if (mTaskCommand.IsCancel)
            {
                Close();
            }
        }
        #endregion
    }
}
