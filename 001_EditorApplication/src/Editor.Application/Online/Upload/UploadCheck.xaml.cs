/*
 * Runs the data check step of an upload and shows its progress as a bar, a percentage and one grid
 * row per data type. FillData resets all state and starts a TaskCommand whose worker runs
 * UploadCheckData.Check. Each progress report reaches ReportValue_Work, which stores the position
 * and counts successes, failures and ignored items per data type in ProgressBarResults.
 * SetReportProgress and SetReportData copy that state to the UI, either on every report or from a
 * self-rescheduling one-shot timer. When the task completes, the final state is shown and the
 * buttons are enabled again. The host reacts through the UploadCheck_Cancel, UploadCheck_Upload
 * and UploadCheck_Previous callbacks.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using Editor.BLL.Online.Upload;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Editor.Domain.Common.Upload;
using Editor.Domain.Config;
using Editor.Domain.Resource;
using Pro.Common;
using Pro.ExControls.Windows;

namespace Editor.Application.Online.Upload
{
    /// <summary>
    /// UploadCheck.xaml 的交互逻辑
    /// </summary>
    public partial class UploadCheck
    {
        /// <summary>
        /// Set by the host and used as the owner of the error windows, so they open centered over
        /// it.
        /// </summary>
        public Window mOwner;
        /// <summary>
        /// 相同处理项
        /// </summary>
        public Editor.Domain.Common.StringCache.StringReference mSameString;
        /// <summary>
        /// 任务底板
        /// </summary>
        private DBKey mDBKey;
        /// <summary>
        /// 筛选条件
        /// </summary>
        private UploadSelectResult mSelect;
        /// <summary>
        /// 任务
        /// </summary>
        private TaskCommand mTaskCommand;
        /// <summary>
        /// 检验数据
        /// </summary>
        public UploadCheckResult mCheckResult = new UploadCheckResult();
        /// <summary>
        /// 任务进度
        /// </summary>
        private ConcurrentDictionary<EUploadDataType, UploadCheckView> dInputProgressResults = new ConcurrentDictionary<EUploadDataType, UploadCheckView>();
        /// <summary>
        /// 任务显示
        /// </summary>
        private ObservableCollection<UploadCheckView> dInputView = new ObservableCollection<UploadCheckView>();
        /// <summary>
        /// 取消操作
        /// </summary>
        public Action UploadCheck_Cancel;
        /// <summary>
        /// 上传操作
        /// </summary>
        public Action<UploadCheckResult> UploadCheck_Upload;
        /// <summary>
        /// 上一步骤
        /// </summary>
        public Action UploadCheck_Previous;
        /// <summary>
        /// 任务进度
        /// </summary>
        double ProgressBarValue = 0;
        /// <summary>
        /// 任务终值
        /// </summary>
        double ProgressBarMaximum = 0;

        /// <summary>
        /// 各数据类型检查结果
        /// </summary>
        private ConcurrentDictionary<EUploadDataType, UploadCheckProgressResult> ProgressBarResults = new ConcurrentDictionary<EUploadDataType, UploadCheckProgressResult>();

        /// <summary>
        /// 当前任务状态
        /// </summary>
        public ETaskStatus mTaskStatus;
        /// <summary>
        /// 进度条刷新间隔时间 0代表实时刷新
        /// </summary>
        private int ProgressBarReportDelay = EditorConfig.ProgressBarReportDelay;

        /// <summary>
        /// 数据刷新定时器
        /// </summary>
        private Timer ReportDataTimer;

        /// <summary>
        /// 初始化
        /// </summary>
        public UploadCheck()
        {
            InitializeComponent();
            // Runs after InitializeComponent because the handlers attach to controls that the XAML
            // creates.
            InitControlEvent();
        }
        /// <summary>
        /// 初始化所有控件的事件
        /// </summary>
        private void InitControlEvent()
        {
            try
            {
                button_CsvFailMessage.Click += Click_ShowError;
                Button_Previous.Click += Click_Previous;
                Button_Upload.Click += Click_Upload;
                // The grid is bound to dInputView, so the inserts and clears in SetReportData and
                // ClearData show directly as rows.
                Button_Cancel.Click += Click_Cancel;
                //列表绑定数据
                MyDataGrid.ItemsSource = dInputView;
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }
        /// <summary>
        /// 更新标题显示
        /// </summary>
        /// <param name="aMessage"></param>
        public void SetContentLable(string aMessage)
        {
            try
            {
                // Goes through InvokeHelper because it is also called from task events such as
                // Cancel_Work, which do not run on the UI thread.
                InvokeHelper.InvokeOnCheck(textBlock_progress, new Action(() =>
                {
                    textBlock_progress.Text = aMessage;
                }));
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// 定时更新
        /// </summary>
        /// <param name="state"></param>
        private void ReportDataAction(object state)
        {
            try
            {
                // Stops the refresh loop once the task is cancelled or done; Complate_Work does
                // the final refresh itself.
                if (mTaskCommand.IsCancel || mTaskCommand.IsComplate) return;
                SetReportProgress();
                SetReportData();
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
            finally
            {
                // Rescheduling sits in finally so that a failed refresh still schedules the next
                // one. The period of -1 makes each tick fire once, so ticks never overlap.
                if (!(mTaskCommand.IsCancel || mTaskCommand.IsComplate)) ReportDataTimer.Change(ProgressBarReportDelay, -1);
            }
        }

        /// <summary>
        /// 更新进度条
        /// </summary>
        public void SetReportProgress()
        {
            try
            {
                int radiovalue = 0;//当前进度
                // Guards against dividing by zero, because the maximum stays 0 until the first
                // report arrives.
                if (ProgressBarMaximum == 0 || ProgressBarValue == 0)
                {
                    radiovalue = 0;
                }
                else
                {
                    // Truncates to a whole percent. For example, 37 of 150 gives 24.67, which
                    // becomes 24.
                    radiovalue = (int)(ProgressBarValue / ProgressBarMaximum * 100);
                }
                // Adding 0.0 turns the value into a double, because RangeBase.ValueProperty holds
                // a double and SetValue rejects a boxed int.
                pbBar.Dispatcher.Invoke(new Action<DependencyProperty, object>(pbBar.SetValue), DispatcherPriority.Background, new object[] { RangeBase.ValueProperty, radiovalue + 0.0 });
                Editor.Domain.Common.InvokeHelper.Invoke(textBlock_progress, new Action(() =>
                {
                    textBlock_progress.Text = (radiovalue) + "%";
                }), DispatcherPriority.Inactive);
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// 更新任务明细
        /// </summary>
        public void SetReportData()
        {
            try
            {
                Editor.Domain.Common.InvokeHelper.Invoke(textBlock_progress, new Action(() =>
                {
                    #region Add
                    // ProgressBarResults may gain entries from the worker while this loop runs.
                    // Enumerating a ConcurrentDictionary tolerates that; a type added in between
                    // simply appears on the next refresh.
                    foreach (UploadCheckProgressResult p in ProgressBarResults.Values)
                    {
                        // The first time a data type is seen, its row view is created and
                        // registered.
                        if (!dInputProgressResults.ContainsKey(p.DataType))
                        {
                            UploadCheckView v = new UploadCheckView();
                            v.DataType = p.DataType;
                            v.DataTypeName = p.DataType.GetAttachBinderData();
                            v.Errors = new System.Collections.Generic.List<UploadCheckErrorItem>();
                            v.FailCount = 0;
                            v.SuccessCount = 0;
                            dInputProgressResults[p.DataType] = v;
                            //添加时按枚举先后顺序插入
                            int idx = 0;
                            //这部分注意不要与下一部分混淆，下一部分是创建并加载按钮，此部分是添加显示行评估
                            foreach (UploadCheckView view in dInputView)
                            {
                                // Finds the first row whose type is not smaller than the new one,
                                // which keeps the rows in enum order. With existing rows of values
                                // 1 and 3, a new value 2 stops at the row with 3 and is inserted
                                // at index 1.
                                if (view.DataType >= v.DataType) break;
                                idx++;
                            }
                            dInputView.Insert(idx, v);
                        }
                        //这部分是创建所需互动按钮
                        if (p.FailCount!=0)
                        {
                            // Writes the visibility only when it changes, so the row's details
                            // button appears as soon as its type has at least one failure.
                            if (dInputProgressResults[p.DataType].ButtonVisibility != Visibility.Visible) dInputProgressResults[p.DataType].ButtonVisibility = Visibility.Visible;
                        }
                        else
                        {
                            if (dInputProgressResults[p.DataType].ButtonVisibility != Visibility.Collapsed) dInputProgressResults[p.DataType].ButtonVisibility = Visibility.Collapsed;
                        }
                        // The counts are copied as a snapshot, but Errors is assigned the same
                        // list the worker keeps appending to.
                        dInputProgressResults[p.DataType].FailCount = p.FailCount ;
                        dInputProgressResults[p.DataType].SuccessCount = p.SuccessCount ;
                        dInputProgressResults[p.DataType].IgnoreCount = p.IgnoreCount;
                        dInputProgressResults[p.DataType].Errors = p.Errors;
                    }
                    #endregion
                }), DispatcherPriority.Inactive);
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// 修改状态
        /// </summary>
        public void SetCheckStart()
        {
            try
            {
                // Blocks the Previous and Upload buttons and hides the overall errors button while
                // the check is running.
                Editor.Domain.Common.InvokeHelper.Invoke(this, new Action(() =>
                {
                    textBlock_progress.Text = UploadLanguageResource.Message34;//初始化
                    button_CsvFailMessage.Visibility = Visibility.Collapsed;
                    Button_Previous.IsEnabled = false;
                    Button_Upload.IsEnabled = false;
                }));
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }
        /// <summary>
        /// 修改状态
        /// </summary>
        public void SetCheckComplate()
        {
            try
            {
                // Enables moving on only after the check has finished.
                Editor.Domain.Common.InvokeHelper.Invoke(this, new Action(() =>
                {
                    textBlock_progress.Text = UploadLanguageResource.Message35;//检验完成
                    button_CsvFailMessage.Visibility = Visibility.Visible;
                    Button_Previous.IsEnabled = true;
                    Button_Upload.IsEnabled = true;
                }));
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// 清除数据
        /// </summary>
        public void ClearData()
        {
            try
            {
                // Resets every counter so that a second FillData does not add to the results of
                // the previous run.
                mTaskStatus = ETaskStatus.Waiting;
                ProgressBarValue = 0;
                ProgressBarMaximum = 0;
                ProgressBarResults.Clear();
                mCheckResult.Result.Clear();
                // Dropping the reference lets the next ReportValue_Work create a new timer for
                // this run.
                ReportDataTimer = null;
                // The bound collections are cleared on the UI thread, because the grid observes
                // dInputView.
                InvokeHelper.Invoke(this, new Action(() =>
                {
                    dInputProgressResults.Clear();
                    dInputView.Clear();
                }));
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// Starts a check run. Inputs are stored first, state is cleared, and the status becomes
        /// Running before the task starts, so that Cancel asks for confirmation. All handlers are
        /// attached before AsynExcute, so no early event is lost.
        /// </summary>
        internal void FillData(DBKey mDBKey, Domain.Common.StringCache.StringReference mSameString, UploadSelectResult mSelect)
        {
            try
            {
                this.mDBKey = mDBKey;
                this.mSameString = mSameString;
                this.mSelect = mSelect;
                ClearData();
                SetCheckStart();
                mTaskStatus = ETaskStatus.Running;
                mTaskCommand = new TaskCommand(mDBKey, "上传数据检查任务", new TaskCommand.WorkEventHandler(Work_CheckData), ETaskType.UploadCheck, true);
                mTaskCommand.CancelEvent += new TaskCommand.CancelEventHandler(Cancel_Work);
                mTaskCommand.CompleteEvent += new TaskCommand.CompleteEventHandler(Complate_Work);
                mTaskCommand.ReportValueEvent += new TaskCommand.ReportValueEventHandler(ReportValue_Work);
                mTaskCommand.AsynExcute();
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// 取消操作执行任务
        /// </summary>
        internal void CancelWork()
        {
            try
            {
                // Asks only while a check is running; in any other state nothing happens.
                if (mTaskStatus == ETaskStatus.Running)
                {
                    if (MessageDialog.Show(UploadLanguageResource.Message31, UploadLanguageResource.Message32, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                    {
                        // The status becomes Cancel only after the user answers Yes; Click_Cancel
                        // reads it to decide whether to exit.
                        mTaskCommand.Cancel();
                        mTaskStatus = ETaskStatus.Cancel;
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// 点击取消按钮操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Click_Cancel(object sender, RoutedEventArgs e)
        {
            try
            {
                // When the check is not running (waiting or finished), Cancel leaves at once.
                // Otherwise it exits only if the user confirms stopping the task.
                if (mTaskStatus != ETaskStatus.Running)
                {
                    if (UploadCheck_Cancel != null) UploadCheck_Cancel();
                }
                else
                {
                    //提示,是否要终止任务
                    CancelWork();
                    //触发退出事件
                    if (mTaskStatus == ETaskStatus.Cancel && UploadCheck_Cancel != null) UploadCheck_Cancel();
                }
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }
        /// <summary>
        /// 点击上传
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Click_Upload(object sender, RoutedEventArgs e)
        {
            // Refuses to continue when the check produced no result and shows a message instead.
            if (mCheckResult == null || mCheckResult.Result.Count == 0) { MessageDialog.Show(UploadLanguageResource.Message28, UploadLanguageResource.Message29, MessageBoxButton.OK); return; }
            //请求返回结果
            if (UploadCheck_Upload != null) UploadCheck_Upload(mCheckResult);
        }

        /// <summary>
        /// 上一步
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Click_Previous(object sender, RoutedEventArgs e)
        {
            if (UploadCheck_Previous != null) UploadCheck_Previous();
        }

        /// <summary>
        /// 显示错误信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Click_ShowError(object sender, RoutedEventArgs e)
        {
            try
            {
                // With no per-type results there is nothing to show, so no window opens.
                if (ProgressBarResults.Count > 0)
                {
                    System.Collections.Generic.List<UploadCheckErrorItem> errors = new System.Collections.Generic.List<UploadCheckErrorItem>();
                    foreach (UploadCheckProgressResult error in ProgressBarResults.Values)
                    {
                        if (error.Errors != null && error.Errors.Count > 0)
                        {
                            // Types whose error list is null or empty add nothing to the combined
                            // list.
                            errors.AddRange(error.Errors);
                        }
                    }
                    UploadCheckErrorWindow win = new UploadCheckErrorWindow("总体失败结果", errors);
                    win.Owner = mOwner;
                    win.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                    win.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// 查看错误详情
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ClickViewError_Info(object sender, RoutedEventArgs e)
        {
            try
            {
                // The row's button carries that row's UploadCheckView as its DataContext, which
                // identifies the data type.
                var aView = (sender as System.Windows.FrameworkElement).DataContext as UploadCheckView;
                // Checked because the row and the results can drift apart, for example after
                // ClearData empties the results.
                if (ProgressBarResults.ContainsKey(aView.DataType))
                {
                    UploadCheckErrorWindow win = new UploadCheckErrorWindow(aView.DataType.GetAttachBinderData() +"数据处理失败结果", ProgressBarResults[aView.DataType].Errors);
                    win.Owner = mOwner; win.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner; win.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        #region 异步线程处理
        /// <summary>
        /// 执行任务
        /// </summary>
        /// <param name="taskCommand"></param>
        /// <param name="values"></param>
        void Work_CheckData(TaskCommand taskCommand, params object[] values)
        {
            try
            {
                // Runs on the task's thread. UploadCheckData gets the taskCommand so that its
                // reports reach ReportValue_Work.
                UploadCheckData uploadCheck = new UploadCheckData(taskCommand, mSameString, mSelect);
                // Replaces mCheckResult as a whole; Click_Upload passes this object to the host.
                mCheckResult = uploadCheck.Check();
                taskCommand.Complate(true);//发送完成汇报
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
                // Marking the task as cancelled makes ReportValue_Work and the timer stop handling
                // it.
                taskCommand.IsCancel = true;
                taskCommand.Complate(false);
            }
        }
        /// <summary>
        /// 任务取消后触发
        /// </summary>
        /// <param name="taskCommand"></param>
        private void Cancel_Work(TaskCommand taskCommand)
        {
            SetContentLable(UploadLanguageResource.Message33);//导入操作被终止
        }
        /// <summary>
        /// 任务完成后触发
        /// </summary>
        /// <param name="taskCommand"></param>
        /// <param name="result"></param>
        /// <param name="message"></param>
        /// <param name="result2"></param>
        private void Complate_Work(TaskCommand taskCommand, bool? result, string message, object result2)
        {
            try
            {
                // Forces the bar to 100%, whatever the last report said.
                ProgressBarValue = ProgressBarMaximum;
                SetReportProgress();
                SetReportData();
                // The status then becomes Cancel, so a later Cancel click exits without asking.
                SetCheckComplate();
                //修改任务状态
                mTaskStatus = ETaskStatus.Cancel;
                //解除事件
                mTaskCommand.CancelEvent -= new TaskCommand.CancelEventHandler(Cancel_Work);
                // Removing a new delegate works because delegates compare equal by target and
                // method.
                mTaskCommand.CompleteEvent -= new TaskCommand.CompleteEventHandler(Complate_Work);
                mTaskCommand.ReportValueEvent -= new TaskCommand.ReportValueEventHandler(ReportValue_Work);
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }
        /// <summary>
        /// 任务调度后触发
        /// </summary>
        /// <param name="taskCommand"></param>
        /// <param name="currentValue"></param>
        /// <param name="total"></param>
        /// <param name="arg"></param>
        private void ReportValue_Work(TaskCommand taskCommand, double currentValue, double total, object arg)
        {
            try
            {
                // Reports that arrive after cancellation change nothing.
                if (taskCommand.IsCancel) return;
                ProgressBarValue = currentValue;
                ProgressBarMaximum = total;
                if (arg != null)
                {
                    // The as-cast gives null for any other argument type; reading DataType then
                    // throws, and the catch below logs it.
                    UploadCheckProgressItem aItem = arg as UploadCheckProgressItem;
                    // The first report for a data type creates its result entry.
                    if (!ProgressBarResults.ContainsKey(aItem.DataType))
                    {
                        ProgressBarResults[aItem.DataType] = new UploadCheckProgressResult();
                        ProgressBarResults[aItem.DataType].DataType = aItem.DataType;
                    }
                    // The tri-state isError counts false as a success, true as a failure together
                    // with its error data, and any other value as ignored.
                    if (aItem.isError == false)
                    {
                        ProgressBarResults[aItem.DataType].SuccessCount++;
                    }
                    else if (aItem.isError == true)
                    {
                        ProgressBarResults[aItem.DataType].FailCount++;
                        ProgressBarResults[aItem.DataType].Errors.Add(aItem.ErrorData);
                    }
                    else
                    {
                        //忽略的项目
                        ProgressBarResults[aItem.DataType].IgnoreCount++;
                    }
                }
                //汇报进度条
                if (ProgressBarReportDelay == 0)
                {
                    // A delay of 0 refreshes the UI on every report, synchronously from the worker
                    // thread.
                    SetReportProgress();
                    SetReportData();
                }
                else
                {
                    // Only one timer is created per run; after the first tick, ReportDataAction
                    // reschedules itself.
                    if (ReportDataTimer == null)
                    {
                        // The timer is created disabled and started afterwards, so the field is
                        // already set when the callback's finally block uses it. Change(0, -1)
                        // fires the first tick at once.
                        ReportDataTimer = new Timer(ReportDataAction, null, -1, -1);
                        ReportDataTimer.Change(0, -1);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }
        #endregion
    }
}
