/*
 * Connects a TaskCommand to a CustomProgressBarHelper window. InitBarHelper subscribes to the
 * command's cancel, complete, hide, show, message and value events and turns each into a window
 * update. The cancel button and a close request both ask the user to confirm, then cancel the
 * command. ShowDialog starts the command on a pool thread and shows the window only after a delay,
 * and only if the command has not already completed or been cancelled. When mReportDelay is
 * non-zero, value reports are sampled by a one-shot timer that re-arms itself; otherwise they are
 * pushed at once. mShow is null before the first show, true while shown and false once hidden, and
 * mLock guards the show, hide, complete and cancel transitions.
 */
using Pro.Common;
using Report.ExControls.Windows;
using Report.MainReport.Log;
using Report.Bll.BCommons;
using Report.Model;
using Report.Model.Common;
using Report.Model.Config;
using System;
using System.Threading;
using System.Windows;


namespace Report.MainReport.CustomProgressBar
{
    /// <summary>
    /// 使用方法：
    /// 先实例化，然后调用ShowDailog方法，即显示了流程在走
    /// 
    /// </summary>
    public class TaskProgressBar
    {
        /// <summary>
        /// The command whose events drive the window. It is assigned in InitBarHelper after the
        /// helper window has been built.
        /// </summary>
        private TaskCommand mCommand = null;
        private CustomProgressBarHelper mControlHelper = null;

        /// <summary>
        /// 报告时长
        /// </summary>
        public int mReportDelay = ReportConfig.ProgressBarReportDelay;

        /// <summary>
        /// 显示秒数
        /// </summary>
        public int mShowDelay = ReportConfig.ProgressBarShowDelay;

        /// <summary>
        /// 报告计时器
        /// </summary>
        private Timer mReportTimer = null;

        /// <summary>
        /// 进度条是否被显示 
        /// </summary>
        private bool? mShow = null;

        /// <summary>
        /// 当前值
        /// </summary>
        private double mCurrentValue = 0;

        /// <summary>
        /// 最大值
        /// </summary>
        private double mMaxValue = 1;

        /// <summary>
        /// Together with mMaxValueDisplayed, this holds the last pair actually sent to the window.
        /// A value of -1 means nothing has been sent yet, so the first timer tick always pushes.
        /// </summary>
        private double mCurrentValueDisplayed = -1;

        private double mMaxValueDisplayed = -1d;

        /// <summary>
        /// Used only as a lock target by ToShow, ToHide, ToComplete and ToCancel. ToReportValue and
        /// ToReportMessage do not take it.
        /// </summary>
        private object mLock = MyTools.NewGuid();

        /// <summary>
        /// A determinate bar with the cancel button shown and the switch button hidden.
        /// InitBarHelper takes its flags as (cancel, switch, indeterminate).
        /// </summary>
        public TaskProgressBar(TaskCommand aCommand,
           double aCurrentValue = 0, double aMaxValue = 1)
        {
            InitBarHelper(aCommand, true, false, false, aCurrentValue, aMaxValue);
        }

        public TaskProgressBar(TaskCommand aCommand,
            bool aShowCancel, bool aShowSwitch, double aCurrentValue = 0, double aMaxValue = 1)
        {
            InitBarHelper(aCommand, aShowCancel, aShowSwitch, false, aCurrentValue, aMaxValue);
        }

        /// <summary>
        /// In the indeterminate variant the initial pair is never applied, so the displayed fields
        /// stay at -1.
        /// </summary>
        public TaskProgressBar(TaskCommand aCommand,
            bool aShowCancel, bool aShowSwitch, bool aIsIndeterminate)
        {
            InitBarHelper(aCommand, aShowCancel, aShowSwitch, aIsIndeterminate);
        }

        /// <summary>
        /// 设置进度条取消的事件
        /// </summary>
        /// <param name="comm"></param>
        private void MCommand_CancelEvent(TaskCommand comm)
        {
            // Only the title changes. The window stays up until a hide or completion event reaches
            // ToHide or ToComplete.
            mControlHelper.SetTitle("正在取消...");
        }

        /// <summary>
        /// 设置进度条完成的事件
        /// </summary>
        /// <param name="comm"></param>
        /// <param name="result"></param>
        /// <param name="message"></param>
        /// <param name="data"></param>
        private void MCommand_CompleteEvent(TaskCommand comm, bool? result, string message, object data)
        {
            ToComplete();
        }

        /// <summary>
        /// 设置进度条隐藏的事件
        /// </summary>
        /// <param name="comm"></param>
        private void MCommand_HiddenEvent(TaskCommand comm)
        {
            ToHide();
        }

        /// <summary>
        /// 设置进度条报告消息的事件
        /// </summary>
        /// <param name="comm"></param>
        /// <param name="data"></param>
        private void MCommand_ReportMessageEvent(TaskCommand comm, object data)
        {
            ToReportMessage(data);
        }

        /// <summary>
        /// 设置进度条报告进度的事件
        /// </summary>
        /// <param name="comm"></param>
        /// <param name="avalue"></param>
        /// <param name="amaxvalue"></param>
        /// <param name="data"></param>
        private void MCommand_ReportValueEvent(TaskCommand comm, double avalue, double amaxvalue, object data)
        {
            // The latest pair is always stored. With mReportDelay 0 it is pushed at once.
            // Otherwise the first report creates the timer disabled and then fires it immediately
            // (due 0, no period), and later reports only update the fields that the timer samples.
            mCurrentValue = avalue;
            mMaxValue = amaxvalue;
            if (mReportDelay == 0)
            {
                ToReportValue();
            }
            else
            {
                if (mReportTimer == null)
                {
                    mReportTimer = new Timer(MReportTimer_Tick, null, -1, -1);
                    mReportTimer.Change(0, -1);
                }
            }
        }

        private void MReportTimer_Tick(object state)
        {
            try
            {
                // Pushes only when the stored pair differs from what was last shown. For example,
                // reports of 3/10 and then 4/10 arriving between two ticks cause a single update
                // showing 4/10.
                if (mCurrentValue != mCurrentValueDisplayed || mMaxValue != mMaxValueDisplayed)
                {
                    ToReportValue();
                }
            }
            catch (Exception ex)
            {
                Log.ReportLog.Report.Print.Error(ex);
            }
            finally
            {
                // The timer is re-armed as one-shot after mReportDelay milliseconds, so ticks
                // never overlap. Once the command is cancelled or complete, the timer stops firing
                // and ToComplete sends the final pair.
                if (!mCommand.IsCancel && !mCommand.IsComplate)
                {
                    mReportTimer.Change(mReportDelay, -1);
                }
            }
        }

        /// <summary>
        /// 设置显示进度的事件
        /// </summary>
        /// <param name="comm"></param>
        private void MCommand_ShowEvent(TaskCommand comm)
        {
          
            // ToShow ends in the helper's ShowDialog, so it runs on a pool thread instead of the
            // thread that raised ShowEvent.
            ThreadPool.QueueUserWorkItem(ToShow);
        }

        public void ShowDialog(params object[] Params)
        {
            try
            {
                // All of the work runs on a pool thread, so the caller returns immediately.
                ThreadPool.QueueUserWorkItem(o =>
                {
                    try
                    {

                        if (mCommand != null)
                        {
                        // A command that is not yet executing is started with the given
                        // parameters. One that is already running re-sends its current value and
                        // maximum, which refreshes the stored pair through the value handler.
                        if (!mCommand.IsExcute)
                        {
                            mCommand.AsynExcute(Params);
                        }
                        else
                        {
                            mCommand.ReportValue(mCommand.CurrrentValue, mCommand.MaxValue);
                        }
                        }

                        // With mShowDelay 0 the window is shown at once. Otherwise it waits
                        // mShowDelay rounds of Thread.Sleep(1) plus event pumping; with 200, for
                        // example, the command's state is checked 200 times. A command that
                        // finishes or is cancelled during the wait never shows the window.
                        if (mShowDelay == 0)
                        {
                            if (mCommand.IsCancel || mCommand.IsComplate)
                            {
                                return;
                            }
                            ToShow(null);
                        }
                        else
                        {
                            for (int i = 0; i < mShowDelay; i++)
                            {
                                if (mCommand.IsCancel || mCommand.IsComplate)
                                {
                                    return;
                                }
                                Thread.Sleep(1);
                                DoEventHelper.DoEvent();
                            }

                            // Checked once more after the loop, because the command can end during
                            // the last sleep.
                            if (mCommand.IsCancel || mCommand.IsComplate)
                            {
                                return;
                            }
                            ToShow(null);
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.ReportLog.Report.Print.Error(ex);
                    }
                });
            }
            catch (Exception e)
            {
                Log.ReportLog.Report.Print.Error(e);
            }
        }

        private void InitBarHelper(TaskCommand aCommand,
            bool aShowCancel, bool aShowSwitch, bool aIsIndeterminate, double aCurrent = 0, double aMax = 1)
        {
            try
            {
                // The arguments are reordered to (indeterminate, switch, cancel) to match the
                // helper's constructor.
                mControlHelper = new CustomProgressBarHelper(aIsIndeterminate, aShowSwitch, aShowCancel);
                mControlHelper.SetTitle(aCommand.TaskName);
                mControlHelper.ClickCancel = ProgressBarClickCancel;
                mControlHelper.ClickClose = ProgressBarClickClose;
                // For a determinate bar, the initial pair is shown right away and recorded as
                // displayed. A timer tick therefore does not resend it until a report changes it.
                if (!aIsIndeterminate)
                {
                    mCurrentValue = aCurrent;
                    mMaxValue = aMax;
                    mControlHelper.SetValue(aCurrent, aMax);

                    mCurrentValueDisplayed = aCurrent;
                    mMaxValueDisplayed = aMax;
                }
                mCommand = aCommand;

                // ToComplete removes all six subscriptions, so a completed command no longer
                // updates this window.
                mCommand.CancelEvent += MCommand_CancelEvent;
                mCommand.CompleteEvent += MCommand_CompleteEvent;
                mCommand.HiddenEvent += MCommand_HiddenEvent;
                mCommand.ShowEvent += MCommand_ShowEvent;
                mCommand.ReportMessageEvent += MCommand_ReportMessageEvent;
                mCommand.ReportValueEvent += MCommand_ReportValueEvent;

            }
            catch (Exception e)
            {
                Log.ReportLog.Report.Print.Error(e);
            }
        }

        /// <summary>
        /// 取消时触发
        /// </summary>
        private void ProgressBarClickCancel()
        {
            try
            {
                ToCancel();
            }
            catch (Exception e)
            {
                Log.ReportLog.Report.Print.Error(e);
            }
        }

        private void ProgressBarClickClose()
        {
            try
            {
                // Closing the window is handled like pressing cancel, because the helper cancels
                // the close itself and forwards it here.
                ToCancel();
            }
            catch (Exception e)
            {
                Log.ReportLog.Report.Print.Error(e);
            }
        }

        /// <summary>
        /// 完成当前操作
        /// </summary>
        private void ToComplete()
        {
            try
            {
                lock (mLock)
                {
                    // With a timer, the last reported pair may not have been sampled yet, so it is
                    // pushed here before the events are detached.
                    if (mReportDelay != 0)
                    {
                        //把最后一时刻的值传给控制器
                        if (mCurrentValue != mCurrentValueDisplayed || mMaxValue != mMaxValueDisplayed)
                        {
                            mControlHelper.SetValue(mCurrentValue, mMaxValue);
                        }
                    }
                    mCommand.CancelEvent -= MCommand_CancelEvent;
                    mCommand.CompleteEvent -= MCommand_CompleteEvent;
                    mCommand.HiddenEvent -= MCommand_HiddenEvent;
                    mCommand.ReportMessageEvent -= MCommand_ReportMessageEvent;
                    mCommand.ReportValueEvent -= MCommand_ReportValueEvent;
                    mCommand.ShowEvent -= MCommand_ShowEvent;

                    // Hides only if the window was actually shown. If completion comes first,
                    // mShow stays null, and ToShow checks IsComplate before showing.
                    if (mShow == true)
                    {
                        mShow = false;
                        mControlHelper.Hide();
                }
            }
            }
            catch (Exception e)
            {
                Log.ReportLog.Report.Print.Error(e);
            }
        }

        /// <summary>
        /// 取消当前操作
        /// </summary>
        private void ToCancel()
        {
            try
            {
                lock (mLock)
                {
                    // The prompt appears only for a command that is neither cancelled nor
                    // complete. The Yes/No dialog is shown while mLock is held, so ToShow, ToHide
                    // and ToComplete on other threads wait until the user answers.
                    if (!mCommand.IsCancel)
                    {
                        if (!mCommand.IsComplate)
                        {
                            if (MessageDialog.Show("确认取消当前操作?", "取消", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                            {
                                mCommand.Cancel();
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.ReportLog.Report.Print.Error(e);
            }
        }

        /// <summary>
        /// 隐藏进度条
        /// </summary>
        private void ToHide()
        {
            try
            {
                lock (mLock)
                {
                    if (mShow == true)
                    {
                        mShow = false;
                        mControlHelper.Hide();
                    }
                }
            }
            catch (Exception e)
            {
                Log.ReportLog.Report.Print.Error(e);
            }
        }

        /// <summary>
        /// 控件汇报消息
        /// </summary>
        /// <param name="data"></param>
        private void ToReportMessage(object data)
        {
            try
            {
                // Messages are dropped once the command has ended, before the window was ever
                // requested (mShow null), or when data is null. Otherwise data.ToString() becomes
                // the content line.
                if (!mCommand.IsCancel)
                {
                    if (!mCommand.IsComplate)
                    {
                        if (mShow.HasValue)
                        {
                            if (data != null)
                            {
                                mControlHelper.SetContent(data.ToString());
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.ReportLog.Report.Print.Error(e);
            }
        }

        /// <summary>
        /// 控件汇报值
        /// </summary>
        private void ToReportValue()
        {
            try
            {
                if (!mCommand.IsCancel)
                {
                    if (!mCommand.IsComplate)
                    {
                        // The displayed pair is recorded only after a push, so the timer keeps
                        // retrying values that were skipped while mShow was still null.
                        if (mShow.HasValue)
                        {
                            {
                                mControlHelper.SetValue(mCurrentValue, mMaxValue);
                                mCurrentValueDisplayed = mCurrentValue;
                                mMaxValueDisplayed = mMaxValue;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.ReportLog.Report.Print.Error(e);
            }
        }

        /// <summary>
        /// 展示
        /// </summary>
        private void ToShow(object state)
        {
            try
            {
                // The state check and setting mShow to true happen under the lock, so concurrent
                // ShowEvent and ShowDialog calls show the window only once. The helper's
                // ShowDialog runs after the lock is released.
                lock (mLock)
                {
                    if (!mCommand.IsCancel)
                    {
                        if (!mCommand.IsComplate)
                        {
                            if (mShow != true)
                            {
                                mShow = true;
                            }
                            else
                            {
                                return;
                            }
                        }
                        else
                        {
                            return;
                        }
                    }
                    else
                    {
                        return;
                    }
                }

                mControlHelper.ShowDialog();
            }
            catch (Exception e)
            {
                Log.ReportLog.Report.Print.Error(e);
            }
        }
    }
}
