/*
 * Shows a modal progress window for downloading one account's data. The constructor creates a
 * TaskCommand for the key, Window_Loaded starts it with the key and the selection, and
 * mCommand_WorkEvent runs DownloadData or DownloadQuality depending on the selection type.
 * Progress and detail events from the task are kept in fields and dictionaries, then pushed to the
 * progress and details controls, either at once or from a re-arming one-shot timer when a report
 * interval is set. One timer keeps the title showing elapsed time while the task runs, and after a
 * successful download another counts down and closes the window. Every close passes through
 * Window_Closing, which uses mTaskStatus to decide whether to complete the command, ask before
 * cancelling, or keep the window open while cancellation proceeds.
 */
using Editor.BLL.Online.Download.DownloadData;
using Editor.BLL.Online.Download.DownloadQuality;
using Editor.Domain;
using Editor.Domain.Common;
using Editor.Domain.Common.Download;
using Editor.Domain.CommEnum;
using Pro.Common;
using Pro.ExControls.Windows;
using System;
using System.Collections.Concurrent;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using Editor.BLL.Factory;
using Editor.Application.Manager;
using Pro.ServicesAPI.Model.Data;

namespace Editor.Application.Online.Download
{
    /// <summary>
    /// DownloadWork.xaml 的交互逻辑
    /// </summary>
    public partial class DownloadWork : PopupWindow
    {
        /// <summary>
        /// The background task that runs the download and raises the progress, message, cancel,
        /// complete, hide and show events handled below.
        /// </summary>
        TaskCommand mCommand;
        /// <summary>
        /// Identifies the account. Its Key is parsed as a long to look up the account, and after
        /// success it is compared as text with the current user's platform account ID.
        /// </summary>
        DBKey mKey;
        /// <summary>
        /// The selection passed to the task; its Type decides which downloader runs.
        /// </summary>
        DownloadSelectInfo mSelect;

        /// <summary>
        /// Set to Running on load and to Complete when the work handler ends; Window_Closing
        /// switches on it.
        /// </summary>
        public ETaskStatus mTaskStatus;
        /// <summary>
        /// Stays null until the work handler finishes a download; a selection type other than
        /// AllPlan or Plan leaves it null.
        /// </summary>
        public bool? mTaskResult = null;
        /// <summary>
        /// One-shot timer that updates the elapsed-time title and re-arms itself after each tick,
        /// using mCurrTime as the delay.
        /// </summary>
        Timer mTimer;
        private int mCurrTime = 0;
        /// <summary>
        /// Measures the whole download. It is stopped when the work ends or the task is cancelled,
        /// and its milliseconds are sent with the tracking calls.
        /// </summary>
        System.Diagnostics.Stopwatch mStopwatch;
        string mExpendTime;

        /// <summary>
        /// Created only after a successful download, to drive the auto-close countdown.
        /// </summary>
        private Timer mDownloadTimer;
        private int mDownloadCurrTime = 0;
        System.Diagnostics.Stopwatch mDownloadStopwatch;
        //下载成功后自动关闭前的倒计时
        System.TimeSpan ts = System.TimeSpan.FromSeconds(5);
        /// <summary>
        /// Last remaining-time text shown on the finish button and in the details.
        /// </summary>
        string mDownReslut = "";

        /// <summary>
        /// Throttling timer for the progress display; it is only created when mReportCurrTime is
        /// not zero.
        /// </summary>
        private Timer mReportTimer;
        private int mReportCurrTime = 0;
        /// <summary>
        /// Latest step values, written by the progress event on the task's thread and read when the
        /// display is refreshed. The mShow fields below record what was last pushed, so the report
        /// timer can skip unchanged updates.
        /// </summary>
        DownloadReportValueStep ForDownloadStep = DownloadReportValueStep.Login;
        double StepCurrentValue = 0;
        double StepMaxValue = 0;
        string Desc = "";
        //已显示的步骤当前值
        double mShowStepCurrentValue = 0;
        //已显示的步骤最大值
        double mShowStepMaxValue = 0;
        //已显示的步骤描述
        string mShowDesc = "";
        //下载当前值
        double mDownloadCurrentValue = 0;
        //下载最大值
        double mDownloadTotalValue = 0;
        //已显示的下载当前值
        double mShowDownloadCurrentValue = 0;
        //已显示的下载最大值
        double mShowDownloadTotalValue = 0;

        //显示的进度条
        ConcurrentDictionary<string, DownloadReportDetailItemModel> Ent_DataSource = new ConcurrentDictionary<string, DownloadReportDetailItemModel>();
        /// <summary>
        /// Maps display position to detail title in the order each title first arrived, so the
        /// details panel keeps a stable order while Ent_DataSource holds the latest item per title.
        /// </summary>
        ConcurrentDictionary<int, string> Ent_IndexList = new ConcurrentDictionary<int, string>();
        /// <summary>
        /// Count of distinct titles seen so far, which is also the next free position in
        /// Ent_IndexList.
        /// </summary>
        int Ent_Index = 0;

        /// <summary>
        /// Wires the window and button events, fills the account labels when the account is found,
        /// creates the task command and starts the title timer at once. Any exception is logged and
        /// construction continues.
        /// </summary>
        public DownloadWork(DBKey aKey, DownloadSelectInfo aSelect)
        {
            InitializeComponent();
            mKey = aKey;
            mSelect = aSelect;

            try
            {
                Closing += new System.ComponentModel.CancelEventHandler(Window_Closing);
                Loaded += new RoutedEventHandler(Window_Loaded);
                button_Change.Click += new RoutedEventHandler(button_Change_Click);
                button_Cancel.Click += new RoutedEventHandler(button_Cancel_Click);
                button_Complate.Click += new RoutedEventHandler(button_Complate_Click);


                // If no account matches the parsed key, the labels keep their designer text.
                var t_Account = AccountManager.GetAccountByID(MyConvert.ToLong(mKey.Key));
                if (t_Account != null)
                {
                    label_Name.Content = string.Format("正在下载账户：{0}", t_Account.AccountName);
                    label_ID.Content = string.Format("账户平台ID：{0}", t_Account.PlatformAccountID);
                }

                mCommand = Editor.Application.Manager.CommandManager.CreateCommand(mKey,
                    "账户下载",
                    new TaskCommand.WorkEventHandler(mCommand_WorkEvent),
                        ETaskType.广告下载, true);
                mCommand.CancelEvent += new TaskCommand.CancelEventHandler(mCommand_CancelEvent);
                mCommand.CompleteEvent += new TaskCommand.CompleteEventHandler(mCommand_CompleteEvent);
                mCommand.HiddenEvent += new TaskCommand.HiddenEventHandler(mCommand_HiddenEvent);
                mCommand.ShowEvent += new TaskCommand.ShowEventHandler(mCommand_ShowEvent);
                mCommand.ReportValueEvent += new TaskCommand.ReportValueEventHandler(mCommand_ReportValueEvent);
                mCommand.ReportMessageEvent += new TaskCommand.ReportMessageEventHandler(mCommand_ReportMessageEvent);
                // A due time of 0 with an infinite period fires once right away; _TimerWork
                // re-arms the timer itself, so ticks never overlap.
                mTimer = new Timer(new System.Threading.TimerCallback(_TimerWork), null, 0, Timeout.Infinite);
                mStopwatch = new System.Diagnostics.Stopwatch();
                mStopwatch.Start();
            }
            catch (Exception e) { LogHelper.GetInstance().Print.Error(e); }
        }

        #region 初始化控件
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The status must be Running before the task starts, so that a close during the
                // download prompts instead of closing silently.
                mTaskStatus = ETaskStatus.Running;
                // The array order matters, because mCommand_WorkEvent reads the selection from
                // index 1.
                mCommand.AsynExcute(
                    new object[] { mKey, mSelect }//下载的数据
                    );
            }
            catch (Exception exp) { LogHelper.GetInstance().Print.Error(exp); }
        }

        /// <summary>
        /// Failed and Complete allow the close and complete the command with the stored result.
        /// Running asks first, and a task that is already cancelled closes without asking.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                switch (mTaskStatus)
                {
                    case ETaskStatus.Failed:
                        mCommand.Complate(false, null, "");
                        break;
                    case ETaskStatus.Running:
                        if (!mCommand.IsCancel)
                        {
                            if (MessageDialog.Show("正在下载账户数据，是否取消？", "提示", System.Windows.MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                            {
                                // The worker may have finished while the question was open; in
                                // that case the window closes with the real result instead of
                                // cancelling.
                                if (mTaskStatus == ETaskStatus.Complete)
                                {
                                    mCommand.Complate(mTaskResult, null, "");
                                }
                                else
                                {
                                    // The window stays open while the task cancels;
                                    // mCommand_WorkEvent closes it once the cancelled work
                                    // returns.
                                    e.Cancel = true;
                                    mCommand.Cancel();
                                    button_Cancel.IsEnabled = false;
                                    button_Change.IsEnabled = false;
                                }
                            }
                            else
                            {
                                e.Cancel = true;
                            }
                        }
                        break;
                    case ETaskStatus.Complete:
                        mCommand.Complate(mTaskResult, null, "");
                        break;
                }
            }
            catch (Exception exp) { LogHelper.GetInstance().Print.Error(exp); }
        }
        #endregion

        #region 更改账户操作
        private void button_Change_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                long vID = 0;
                // Acts only if the user picked an account. The current download is hidden and
                // handed to the background task list, and any existing task for the picked account
                // is brought back.
                if (MainManager.ToShowAccountWindow(out vID))
                {
                    Privonex.Tracking.TrackingManager.Click(Privonex.Tracking.model.EModuleCode.下载, 150, "更改客户按钮", Privonex.Tracking.EDepth.简易, "");
                    Display();
                    MainManager.AddBackTask(mCommand);
                    var t_Command = CommandManager.GetCommand(new DBKey { DBType = EDBType.Account, Key = vID.ToString() });
                    if (t_Command != null)
                    {
                        MainManager.ReturenBackTask(t_Command);
                    }
                }
            }
            catch (Exception exp) { LogHelper.GetInstance().Print.Error(exp); }
        }
        #endregion

        #region 定时更新完成时间
        /// <summary>
        /// Runs on a thread-pool thread while the task is neither cancelled nor complete; the title
        /// text is marshalled to the UI thread by _Title.
        /// </summary>
        private void _TimerWork(object state)
        {
            try
            {
                if (mCommand != null && mTimer != null && !mCommand.IsCancel && !mCommand.IsComplate)
                {
                    mExpendTime = GetTimeText(mStopwatch.Elapsed);
                    _Title("正在下载账户，耗时[" + mExpendTime); // 切换到主线程执行
                }
            }
            catch (Exception e) { LogHelper.GetInstance().Print.Error(e); }
            finally
            {
                // Re-arming only while the task is active stops the title loop once the download
                // ends or is cancelled.
                if (mCommand != null && mTimer != null && !mCommand.IsCancel && !mCommand.IsComplate)
                {
                    mTimer.Change(mCurrTime, Timeout.Infinite);
                }
            }
        }
        private void _Title(string text)
        {
            try
            {
                Action t_Action = new Action(delegate
                {
                    Title = text;
                });
                // Timer callbacks run off the UI thread, so the title is set through the window's
                // dispatcher.
                InvokeHelper.Invoke(this, t_Action, DispatcherPriority.Normal);
            }
            catch (Exception e) { LogHelper.GetInstance().Print.Error(e); }
        }
        #endregion

        #region 定时显示剩余时间
        /// <summary>
        /// Counts down from ts after a successful download. With ts at 5 seconds and 1.3 seconds
        /// elapsed, 3.7 seconds remain, Seconds is 3 and the button reads "完成，剩[3秒]". At 4.2
        /// seconds elapsed, Seconds is 0 and the window closes.
        /// </summary>
        private void _DownloadTimerWork(object state)
        {
            TimeSpan t_DownN = ts - mDownloadStopwatch.Elapsed;
            try
            {
                if (mCommand != null && mDownloadTimer != null)
                {
                    if (t_DownN.Seconds > 0)
                    {
                        mDownReslut = GetTimeText(t_DownN);
                        Action t_Action = new Action(delegate { button_Complate.Content = string.Format("完成，剩[{0}]", mDownReslut); });
                        InvokeHelper.Invoke(this, t_Action, DispatcherPriority.Normal);
                        DownloadReportDetailItemModel t_ReportItem = new DownloadReportDetailItemModel();
                        t_ReportItem.Title = "剩余时间";
                        t_ReportItem.Content = string.Format("{0}", mDownReslut);
                        mCommand.ReportMessage(t_ReportItem);
                    }
                    else
                    {
                        // Once less than a whole second remains, or the time has passed, the
                        // window closes; this goes through Window_Closing with status Complete.
                        InvokeHelper.InvokeOnCheck(this, new Action(delegate { Close(); }), DispatcherPriority.Normal);
                    }
                }
            }
            catch (Exception e) { LogHelper.GetInstance().Print.Error(e); }
            finally
            {
                // The timer is not re-armed after the close branch, so the countdown ends together
                // with the window.
                if (mCommand != null && mDownloadTimer != null && t_DownN.Seconds > 0)
                {
                    mDownloadTimer.Change(mDownloadCurrTime, Timeout.Infinite);
                }
            }
        }
        #endregion

        #region 获取时分秒的格式字符串
        /// <summary>
        /// 获取时分秒的格式字符串
        /// </summary>
        /// <param name="span"></param>
        /// <returns></returns>
        private string GetTimeText(TimeSpan span)
        {
            StringBuilder t_Builder = new StringBuilder();
            try
            {
                // Each unit is appended only when the total span reaches it, and seconds always
                // appear: 3725 seconds gives "1小时2分5秒" and 45 seconds gives "45秒". Hours and
                // minutes come from the components, so one day and five minutes gives "1天0小时5分0秒".
                if ((int)span.TotalDays > 0)
                {
                    t_Builder.Append(span.Days + "天");
                }
                if ((int)span.TotalHours > 0)
                {
                    t_Builder.Append(span.Hours + "小时");
                }

                if ((int)span.TotalMinutes > 0)
                {
                    t_Builder.Append(span.Minutes + "分");
                }
                t_Builder.Append(span.Seconds + "秒");
            }
            catch (Exception exp) { LogHelper.GetInstance().Print.Error(exp); }
            return t_Builder.ToString();
        }
        #endregion

        /// <summary>
        /// Runs on the task's worker with the array passed in Window_Loaded. It picks the
        /// downloader by selection type, flushes the last progress and details, sets the final
        /// title and message, then updates the buttons on the UI thread. Any exception marks the
        /// task cancelled, and the finally block always sets the status to Complete so that a later
        /// close is not blocked.
        /// </summary>
        private void mCommand_WorkEvent(TaskCommand task, object[] data)
        {
            try
            {
                Privonex.Tracking.TrackingManager.Click(Privonex.Tracking.model.EModuleCode.下载, 110, "开始执行下载完毕后", Privonex.Tracking.EDepth.简易, "");
                // A task cancelled before the work starts ends with result false and no UI changes
                // here.
                if (task.IsCancel)
                {
                    mTaskResult = false;
                    return;
                }
                // Index 1 holds the DownloadSelectInfo given to AsynExcute.
                var t_Select = data[1] as DownloadSelectInfo;
                switch (t_Select.Type)
                {
                    case DownloadType.AllPlan:
                        {
                            DownloadData t_Download = new DownloadData(task, t_Select);
                            mTaskResult = t_Download.Download();
                        }
                        break;
                    case DownloadType.Plan:
                        {
                            DownloadQuality t_Download = new DownloadQuality(task, t_Select);
                            mTaskResult = t_Download.Download();
                        }
                        break;
                }
                mStopwatch.Stop();
                // Flushes whatever the throttle had not yet shown, so the final values appear even
                // if the last refresh was skipped.
                _StepDownloadAndUpdate();
                _DownloadAndUpdate();
                _MessageMonitor();
                this.mTaskStatus = ETaskStatus.Complete;
                if (mTaskResult == true)
                {
                    Privonex.Tracking.TrackingManager.Click(Privonex.Tracking.model.EModuleCode.下载, 112, "下载成功同时关闭下载", Privonex.Tracking.EDepth.简易, mStopwatch.ElapsedMilliseconds.ToString());
                    // Fixed values fill both bars completely on success, whatever the last
                    // reported totals were.
                    MyDownloadProgress.SetStepProgress(DownloadReportValueStep.Complete.GetAttachBinderData(), 20, 20);
                    MyDownloadProgress.SetTotalProgress(70, 70);
                    _Title("下载完毕，请退出窗口进行数据查看");
                    // The main window moves only when the downloaded account is the signed-in
                    // user's: a full download reselects the account, and a plan download opens the
                    // display center.
                    if (Editor.Application.Manager.MainManager.CurrentUser != null
                        && Editor.Application.Manager.MainManager.CurrentUser.PlatformAccountID.ToString() == mKey.Key)
                    {
                        switch (t_Select.Type)
                        {
                            case DownloadType.AllPlan:
                                Manager.MainManager.ToSelectAccount(MyConvert.ToLong(mKey.Key), null);
                                break;
                            case DownloadType.Plan:
                                Manager.MainManager.ToDisplayCenter(mKey);
                                break;
                        }
                    }
                }
                else
                {
                    // Both a false and a null result land here; the tracking call tells a user
                    // cancel apart from a failure.
                    if (mCommand.IsCancel)
                    {
                        Privonex.Tracking.TrackingManager.Click(Privonex.Tracking.model.EModuleCode.下载, 112, "取消下载", Privonex.Tracking.EDepth.简易, mStopwatch.ElapsedMilliseconds.ToString());
                    }
                    else
                    {
                        Privonex.Tracking.TrackingManager.Click(Privonex.Tracking.model.EModuleCode.下载, 112, "下载失败", Privonex.Tracking.EDepth.简易, mStopwatch.ElapsedMilliseconds.ToString());
                    }
                    _Title("下载数据失败，请重新尝试下载");
                    DownloadReportDetailItemModel t_ReportItem = new DownloadReportDetailItemModel();
                    t_ReportItem.Title = "下载失败";
                    t_ReportItem.Content = "下载数据失败，请重新尝试下载";
                    t_ReportItem.Desc = "";
                    t_ReportItem.TextColor = Brushes.Red;
                    // Sent like any other detail, so it is stored under its title in
                    // Ent_DataSource.
                    mCommand.ReportMessage(t_ReportItem);
                }
                // The buttons are changed on the UI thread. On success the cancel button is
                // swapped for the finish button and the auto-close countdown starts; otherwise the
                // cancel button becomes a close button. A cancelled task closes the window here,
                // finishing the cancel begun in Window_Closing.
                InvokeHelper.InvokeOnCheck(button_Change, () => // 切换到管理线程执行
                {
                    if (mTaskResult == true)
                    {
                        button_Complate.Content = "完成";
                        button_Cancel.Visibility = Visibility.Collapsed;
                        button_Complate.Visibility = Visibility.Visible;
                        mDownloadStopwatch = new System.Diagnostics.Stopwatch();
                        mDownloadStopwatch.Start();
                        mDownloadTimer = new Timer(new System.Threading.TimerCallback(_DownloadTimerWork), null, 0, Timeout.Infinite);
                    }
                    else
                    {
                        button_Cancel.Content = "关闭";
                    }
                    button_Change.IsEnabled = true;
                    if (mCommand.IsCancel)
                    {
                        Close();
                    }
                }, DispatcherPriority.Normal);
            }
            catch (Exception exp)
            {
                LogHelper.GetInstance().Print.Error(exp);
                // Marks the task cancelled, so the timers stop re-arming and later progress events
                // are ignored.
                task.IsCancel = true;
            }
            finally { mTaskStatus = ETaskStatus.Complete; }
        }

        //加载进度及显示
        private void mCommand_ReportMessageEvent(TaskCommand task, object data)
        {
            try
            {
                //结束线程
                if (task.IsCancel)
                {
                    return;
                }
                // Stores detail items by title under a lock, so that the first-seen order and the
                // latest content stay consistent. For titles A, B, A the order list is {0:A, 1:B}
                // and A holds its second item. Data of another type casts to null, and the
                // resulting exception is logged.
                if (data != null)
                {
                    lock (Ent_DataSource)
                    {
                        var t_ReportData = data as DownloadReportDetailItemModel;
                        //如果不存在KEY
                        if (!Ent_DataSource.ContainsKey(t_ReportData.Title))
                        {
                            Ent_IndexList[Ent_Index] = t_ReportData.Title;
                            Ent_Index++;
                        }
                        Ent_DataSource[t_ReportData.Title] = t_ReportData;
                    }
                }
            }
            catch (Exception exp) { LogHelper.GetInstance().Print.Error(exp); }
        }
        //增加下载的效果
        private void mCommand_ReportValueEvent(TaskCommand task, double currentValue, double maxValue, object data)
        {
            try
            {
                //结束线程
                if (task.IsCancel)
                {
                    return;
                }
                // The step values are kept only when data is given; the overall current and
                // maximum values are always kept.
                if (data != null)
                {
                    var t_ReportData = data as DownloadReportValueModel;
                    ForDownloadStep = t_ReportData.Step;
                    StepCurrentValue = t_ReportData.StepCurrentValue;
                    StepMaxValue = t_ReportData.StepMaxValue;
                    Desc = t_ReportData.Step.GetAttachBinderData();
                }
                mDownloadCurrentValue = currentValue;
                mDownloadTotalValue = maxValue;
                //如果时间等于0 那么直接显示
                if (mReportCurrTime == 0)
                {
                    // With a zero report interval, every event refreshes both bars and the details
                    // at once. Otherwise the report timer is started on the first event and does
                    // the refreshing from then on.
                    _StepDownloadAndUpdate();
                    _DownloadAndUpdate();
                    _MessageMonitor();
                }
                else
                {
                    if (mReportTimer == null)
                    {
                        mReportTimer = new Timer(new System.Threading.TimerCallback(_ReportTimerWork), null, 0, Timeout.Infinite);
                    }
                }
            }
            catch (Exception exp) { LogHelper.GetInstance().Print.Error(exp); }
        }
        //完成任务
        private void mCommand_CompleteEvent(TaskCommand task, Boolean? result, string mess, object data)
        {
            try
            {
                // Removing new delegate instances works because delegates compare by target and
                // method. The hide and show handlers stay attached, so the task can still hide or
                // show the window afterwards.
                mCommand.CancelEvent -= new TaskCommand.CancelEventHandler(mCommand_CancelEvent);
                mCommand.CompleteEvent -= new TaskCommand.CompleteEventHandler(mCommand_CompleteEvent);
                mCommand.ReportValueEvent -= new TaskCommand.ReportValueEventHandler(mCommand_ReportValueEvent);
                mCommand.ReportMessageEvent -= new TaskCommand.ReportMessageEventHandler(mCommand_ReportMessageEvent);
            }
            catch (Exception exp) { LogHelper.GetInstance().Print.Error(exp); }
        }
        private void mCommand_HiddenEvent(TaskCommand task)
        {
            try
            {
                InvokeHelper.InvokeOnCheck(this, new Action(delegate { Hide(); }), DispatcherPriority.Normal);
            }
            catch (Exception exp) { LogHelper.GetInstance().Print.Error(exp); }
        }

        private void mCommand_ShowEvent(TaskCommand task)
        {
            // The handler returns at once, and a pool thread asks the UI thread to run the modal
            // ShowDialog.
            System.Threading.ThreadPool.QueueUserWorkItem(new WaitCallback(_ShowWork));
        }
        private void _ShowWork(object infor)
        {
            try
            {
                InvokeHelper.InvokeOnCheck(this, new Action(() =>
                 {
                     ShowDialog();
                 }), DispatcherPriority.Normal);
            }
            catch (Exception exp)
            {
                LogHelper.GetInstance().Print.Error(exp);
            }
        }
        //报告下载详情
        private void _ReportTimerWork(object state)
        {
            try
            {
                if (mCommand != null && mReportTimer != null)
                {

                    // Each bar is redrawn only when its values differ from the last shown ones.
                    // The details are always redrawn, because an item's content can change without
                    // the count changing.
                    if (
                        StepCurrentValue != mShowStepCurrentValue
                        || StepMaxValue != mShowStepMaxValue
                        || Desc != mShowDesc)
                    {
                        _StepDownloadAndUpdate();
                    }
                    if (
                        mDownloadCurrentValue != mShowDownloadCurrentValue
                        || mDownloadTotalValue != mShowDownloadTotalValue)
                    {
                        _DownloadAndUpdate();
                    }
                    _MessageMonitor();
                }
            }
            catch (Exception exp) { LogHelper.GetInstance().Print.Error(exp); }
            finally
            {
                // Stops re-arming once the task is cancelled or complete; otherwise the next tick
                // comes after mReportCurrTime.
                if (mCommand != null && mReportTimer != null &&
                        !mCommand.IsCancel && !mCommand.IsComplate)
                {
                    mReportTimer.Change(mReportCurrTime, Timeout.Infinite);
                }
            }
        }
        //解决下载的进度和详情
        private void _StepDownloadAndUpdate()
        {
            try
            {
                MyDownloadProgress.SetStepProgress(Desc, StepCurrentValue, StepMaxValue);
                // Recording the shown values after the push lets _ReportTimerWork skip the next
                // step refresh if nothing changed.
                mShowDesc = Desc;
                mShowStepCurrentValue = StepCurrentValue;
                mShowStepMaxValue = StepMaxValue;
            }
            catch (Exception exp) { LogHelper.GetInstance().Print.Error(exp); }
        }
        //解决下载的进度和详情
        private void _DownloadAndUpdate()
        {
            try
            {
                MyDownloadProgress.SetTotalProgress(mDownloadCurrentValue, mDownloadTotalValue);
                // The same bookkeeping as for the step bar, applied to the overall bar.
                mShowDownloadCurrentValue = mDownloadCurrentValue;
                mShowDownloadTotalValue = mDownloadTotalValue;
            }
            catch (Exception exp) { LogHelper.GetInstance().Print.Error(exp); }
        }
        //解决表格加载的
        private void _MessageMonitor()
        {
            try
            {
                // The count is read once, so titles added during the loop wait for the next call.
                // Each item is pushed in first-seen order with its latest content, and missing
                // keys are skipped.
                for (int i = Ent_Index, j = 0; j < i; j++)
                {
                    if (Ent_IndexList.ContainsKey(j))
                    {
                        var t_Key = Ent_IndexList[j];
                        if (Ent_DataSource.ContainsKey(t_Key))
                        {
                            MyDownloadDetails.SetDetail(Ent_DataSource[t_Key]);
                        }
                    }
                }
            }
            catch (Exception exp) { LogHelper.GetInstance().Print.Error(exp); }
        }

        private void button_Complate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The close goes through Window_Closing, which completes the command with the
                // stored result.
                InvokeHelper.InvokeOnCheck(this, new Action(delegate { Close(); }), DispatcherPriority.Normal);
            }
            catch (Exception exp) { LogHelper.GetInstance().Print.Error(exp); }
        }
        private void button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // While the task is still running, this close triggers the cancel prompt in
                // Window_Closing; after the task ends, the window simply closes.
                InvokeHelper.InvokeOnCheck(this, new Action(delegate { Close(); }), DispatcherPriority.Normal);
            }
            catch (Exception exp) { LogHelper.GetInstance().Print.Error(exp); }
        }
        /// <summary>
        /// Hides the window rather than showing it; used when the download is moved to the
        /// background.
        /// </summary>
        private void Display()
        {
            try
            {
                InvokeHelper.InvokeOnCheck(this, new Action(delegate { Hide(); }), DispatcherPriority.Normal);
            }
            catch (Exception exp) { LogHelper.GetInstance().Print.Error(exp); }
        }
        private void mCommand_CancelEvent(TaskCommand task)
        {
            try
            {
                // Stops the clock as soon as cancellation is reported, so the elapsed time no
                // longer grows.
                mStopwatch.Stop();
                _Title("下载数据已实时保存，耗时["); // 切换到管理线程执行
            }
            catch (Exception exp) { LogHelper.GetInstance().Print.Error(exp); }
        }
    }
}
