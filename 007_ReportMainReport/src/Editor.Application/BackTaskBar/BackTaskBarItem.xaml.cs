/*
 * Shows one background task as a small progress item and keeps its progress bar in step with a
 * task command. The constructor stores the account, task type, name and command, builds the XAML,
 * and then InitControl copies the command's current progress to the bar and subscribes to the
 * command's report and complete events. When the configured report delay is zero, each report is
 * pushed to the UI at once. Otherwise a one-shot System.Threading.Timer re-arms itself every delay
 * period and pushes only the newest values, and only when they differ from those last shown.
 * Clicking the item asks for confirmation and hands the command back through ReturenTask.
 */
using System.Windows.Controls;
using Report.Model.Common;
using System;
using System.Windows.Threading;
using MyLog = Report.Model.Log.MyLog;
using System.Windows.Input;
using Report.ExControls.Windows;
using System.Windows;

namespace Editor.Application.BackTaskBar
{
    /// <summary>
    /// 后台任务通知
    /// </summary>
    public partial class BackTaskBarItem : UserControl
    {
        /// <summary>
        /// 返回前台操作
        /// </summary>
        public Action<Report.Model.Common.TaskCommand> ReturenTask;

        public string mAccountName
        {
            get;
            set;
        }
        public string mTaskName
        {
            get;
            set;
        }

        public Report.Model.Common.TaskCommand mCommand
        {
            get;
            set;
        }

        public Report.Model.CommEnum.ETaskType mTaskType
        {
            get;
            set;
        }

        /// <summary>
        /// The fields are assigned before InitializeComponent and InitControl because InitControl
        /// reads mCommand and mAccountName. A null command ends in InitControl's catch, so the item
        /// is only logged and never subscribed.
        /// </summary>
        public BackTaskBarItem(string aAccounName,
                               Report.Model.CommEnum.ETaskType aTaskType,
                               string aTaskName,
                               Report.Model.Common.TaskCommand aComm)
        {
            this.mAccountName = aAccounName;
            this.mTaskType = aTaskType;
            this.mTaskName = aTaskName;
            this.mCommand = aComm;

            InitializeComponent();

            InitControl();
        }

        /// <summary>
        /// 进度条限流生成Timer
        /// </summary>
        private System.Threading.Timer mReportTimer;

        /// <summary>
        /// 进度条当前值
        /// </summary>
        private double mCurrentValue;

        /// <summary>
        /// 进度条最大值
        /// </summary>
        private double mMaxValue;

        /// <summary>
        /// 进度条限流（通过Timer定时触发）
        /// </summary>
        private int mReportDelay = Report.Model.Config.ReportConfig.ProgressBarReportDelay;//配置文件啦里面

        /// <summary>
        /// 正在显示的进度条当前值
        /// </summary>
        private double mCurrentValueDisplayed = -1;

        /// <summary>
        /// 正在显示的进度条最大值
        /// </summary>
        private double mMaxValueDisplayed = -1;

        /// <summary>
        /// 从全局配置初始化控件
        /// </summary>
        private void InitControl()
        {
            try
            {
                // The width limit here and the progress delay in mReportDelay both come from
                // ReportConfig, so every item shares them.
                this.MaxWidth = Report.Model.Config.ReportConfig.BackTaskWidth;//配置啦里面
                this.label_Account.Content = mAccountName;

                // Seeding from the command's current values lets an item created partway through a
                // task show its progress before the next report arrives.
                this.mCurrentValue = mCommand.CurrrentValue;
                this.mMaxValue = this.mCommand.MaxValue;
                ToReportValue();

                this.mCommand.ReportValueEvent += MCommand_ReportValueEvent;
                this.mCommand.CompleteEvent += MCommand_CompleteEvent;

                string tip = string.Format("{0} - {1}", mAccountName, mTaskName);
                this.TextBlock_Tip.Text = tip;
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        private void MCommand_CompleteEvent(Report.Model.Common.TaskCommand comm, bool? result, string message, object data)
        {
            try
            {
                // With throttling on, the timer may not have ticked since the last report, so the
                // final pair is flushed here if it differs from what is shown. With a delay of
                // zero, every report was already displayed.
                if (mReportDelay != 0)
                {
                    if (mCurrentValue != mCurrentValueDisplayed || mMaxValue != mMaxValueDisplayed)
                    {
                        ToReportValue();
                    }
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        private void MCommand_ReportValueEvent(Report.Model.Common.TaskCommand comm, double avalue, double amaxvalue, object data)
        {
            try
            {
                // The latest values are always stored, even when they are not shown, so the timer
                // or the completion handler later displays the newest pair rather than an
                // intermediate one.
                this.mCurrentValue = avalue;
                this.mMaxValue = amaxvalue;

                if (mReportDelay == 0)
                {
                    ToReportValue();
                }
                else
                {
                    // Only the first report creates the timer; later reports just overwrite the
                    // values and rely on the running tick loop. Example: with a delay of 200 ms
                    // and a report every 10 ms, about one UI update happens per 20 reports.
                    if (mReportTimer == null)
                    {
                        // The timer is created disabled (due time and period -1), and Change(0,
                        // -1) then fires it once immediately. No period is used, so each tick
                        // schedules the next one itself.
                        mReportTimer = new System.Threading.Timer(MReportTimer_Tick, null, -1, -1);
                        mReportTimer.Change(0, -1);
                    }
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// 将进度条的值同步到界面。
        /// </summary>
        private void ToReportValue()
        {
            try
            {
                // The bar is set through InvokeHelper at Normal dispatcher priority because timer
                // ticks run on a thread-pool thread, not the UI thread.
                InvokeHelper.Invoke(this, () =>
                {
                    ProgressBar_Task.Value = mCurrentValue;
                    ProgressBar_Task.Maximum = mMaxValue;
                }, DispatcherPriority.Normal);

                // The displayed pair starts at -1, so the first comparison differs for any
                // non-negative progress. Updating it here lets later ticks skip redraws when
                // nothing has changed.
                this.mCurrentValueDisplayed = mCurrentValue;
                this.mMaxValueDisplayed = mMaxValue;
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// 进度条限流时的显示定时器（通过Timer定时触发进度条刷新）
        /// </summary>
        /// <param name="state"></param>
        private void MReportTimer_Tick(object state)
        {
            try
            {
                if (mCurrentValue != mCurrentValueDisplayed || mMaxValue != mMaxValueDisplayed)
                {
                    ToReportValue();
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
            finally
            {
                // Rescheduling sits in finally so that a failed redraw does not end the loop. Once
                // the command is cancelled or complete, the timer is not re-armed and stays idle.
                if (!mCommand.IsCancel && !mCommand.IsComplate)//如果进度条显示啦，并且没有取消任务，就更新，如果取消啦任务，就结束运行
                {
                    mReportTimer.Change(mReportDelay, -1);
                }
            }

            
        }

        /// <summary>
        /// 点击拉出显示窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BackTaskBarItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The task is returned only when the user answers Yes; any other answer does
                // nothing.
                if (MessageDialog.Show(string.Format("确定切换任务: {0} - {1} 返回前台显示?", mAccountName, mTaskName), "取消",
                    MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    // If ReturenTask was never assigned, the exception from this call is caught
                    // and logged.
                    ReturenTask(mCommand);
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
            
        }
    }
}
