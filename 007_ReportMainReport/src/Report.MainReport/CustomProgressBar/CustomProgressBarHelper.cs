/*
 * Wraps a CustomProgressBar window so that callers can run a task while a modal progress dialog is
 * shown and can update it from the task. Each constructor builds and configures the window once.
 * ShowDialog(Action) starts the task on a background thread and then opens the dialog. The task
 * drives the display through SetTitle, SetContent and the SetValue overloads, and ends the dialog
 * with Close or Hide. Button clicks and close requests do not act on their own; they are passed
 * out through the ClickCancel, ClickSwitch and ClickClose delegates.
 */
using Pro.Common;
using Report.ExControls.Windows;
using Report.Model;
using Report.Model.Common;
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows;

namespace Report.MainReport.CustomProgressBar
{
    public class CustomProgressBarHelper
    {
        /// <summary>
        /// 是否处于不确定的状态
        /// </summary>
        private bool mIsIndeterminate = false;

        /// <summary>
        /// The window being wrapped. It stays null if building it in InitProgressBar throws. Every
        /// later call then fails inside its try and is only logged.
        /// </summary>
        public CustomProgressBar mControl = null;

        /// <summary>
        /// 当前值
        /// </summary>
        private double mCurrentValue = 0;

        /// <summary>
        /// 最大值
        /// </summary>
        private double mMaxValue = 1;

        /// <summary>
        /// 是否显示取消按钮
        /// </summary>
        private bool mShowCancel = true;
        /// <summary>
        /// 是否显示切换按钮
        /// </summary>
        private bool mShowSwitch = false;

        /// <summary>
        /// 单击取消的时候触发的事件 
        /// </summary>
        public Action ClickCancel;
        /// <summary>
        /// 单击切换的时候触发的事件
        /// </summary>
        public Action ClickSwitch;
        /// <summary>
        /// 进度条关闭时触发的事件
        /// </summary>
        public Action ClickClose;

        /// <summary>
        /// 任务事件
        /// </summary>
        public Action WorkEvent;

        /// <summary>
        /// Stores the display options before calling InitProgressBar, because that method reads
        /// these fields when it configures the window.
        /// </summary>
        public CustomProgressBarHelper(bool aIsIndeterminate, bool aShowSwitch, bool aShowCancel)
        {
            try
            {
                this.mIsIndeterminate = aIsIndeterminate;
                this.mShowSwitch = aShowSwitch;
                this.mShowCancel = aShowCancel;

                this.mCurrentValue = 0;
                this.mMaxValue = 1;
                InitProgressBar();
            }
            catch (Exception e)
            {
                Log.ReportLog.Report.Print.Error(e);
            }
        }

        /// <summary>
        /// Creates the window, applies the stored options, and subscribes its buttons and Closing
        /// event exactly once for this helper's lifetime.
        /// </summary>
        private void InitProgressBar()
        {
            try
            {
                mControl = new CustomProgressBar();

                mControl.InvokeOnCheck(() =>
                {
                    // Makes the main window the owner so that the dialog opens centred over it.
                    mControl.Owner = System.Windows.Application.Current.MainWindow;
                    mControl.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    mControl.progressBar_Center.IsIndeterminate = mIsIndeterminate;
                    mControl.progressBar_Center.Value = mCurrentValue;
                    mControl.progressBar_Center.Maximum = mMaxValue;
                    mControl.label_Title.Content = "";
                    mControl.label_Content.Content = "";

                    if (mShowCancel)
                    {
                        mControl.button_Cancel.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        // Hidden rather than Collapsed, so the button's layout space is kept even
                        // when it is not shown.
                        mControl.button_Cancel.Visibility = Visibility.Hidden;
                    }

                    if (mShowSwitch)
                    {
                        mControl.button_Switch.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        mControl.button_Switch.Visibility = Visibility.Hidden;
                    }

                    // These handlers only forward to the public delegates; when a delegate is
                    // null, a click does nothing.
                    mControl.button_Cancel.Click += Button_Cancel_Click;
                    mControl.button_Switch.Click += Button_Switch_Click;
                    mControl.Closing += MControl_Closing;
                });

            }
            catch (Exception e)
            {
                Log.ReportLog.Report.Print.Error(e);
            }
        }

        /// <summary>
        /// 使用默认的全局设置初始化进度条。
        /// </summary>
        public CustomProgressBarHelper()
        {
            try
            {
                this.mIsIndeterminate = false;
                this.mShowSwitch = false;
                this.mShowCancel = true; //设置为可以取消

                this.mCurrentValue = 0;
                this.mMaxValue = 1;
                InitProgressBar();
            }
            catch (Exception e)
            {
                Log.ReportLog.Report.Print.Error(e);
            }
        }

        /// <summary>
        /// Sets WorkEvent and starts the worker before showing the dialog, so the task may already
        /// be running, or even finished, before the window appears. The task itself must call Close
        /// or Hide, or the dialog stays open.
        /// </summary>
        public void ShowDialog(Action workFunc)
        {
            try
            {
                WorkEvent = workFunc;
                Thread lThread = new Thread(WorkThreadFun);
                // As a background thread, the worker does not keep the process alive once the
                // application exits.
                lThread.IsBackground = true;
                lThread.Start();

                mControl.InvokeOnCheck(() => { mControl.ShowDialog(); });

            }
            catch (Exception e)
            {
                Log.ReportLog.Report.Print.Error(e);
            }
        }

        /// <summary>
        /// Runs on the worker thread. Any exception from the task is logged here and goes no
        /// further.
        /// </summary>
        private void WorkThreadFun()
        {
            try
            {
                if (WorkEvent != null)
                {
                    WorkEvent.Invoke();
                }
            }
            catch (Exception e)
            {
                Log.ReportLog.Report.Print.Error(e);
            }
        }

        /// <summary>
        /// Raised by any close attempt other than Close(), such as the title-bar button.
        /// </summary>
        private void MControl_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                // Cancelling keeps the window open; the decision is left to ClickClose, which may
                // call Close or Hide.
                e.Cancel = true;

                if (ClickClose != null)
                {
                    ClickClose.Invoke();
                }
            }
            catch (Exception e1)
            {
                Log.ReportLog.Report.Print.Error(e1);
            }
        }

        private void Button_Switch_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (ClickSwitch != null)
                {
                    ClickSwitch.Invoke();
                }
            }
            catch (Exception e1)
            {
                Log.ReportLog.Report.Print.Error(e1);
            }
        }

        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (ClickCancel != null)
                {
                    ClickCancel.Invoke();
                }
            }
            catch (Exception e1)
            {
                Log.ReportLog.Report.Print.Error(e1);
            }
        }

        /// <summary>
        /// Shows the dialog again without starting any work. This suits a window that was hidden
        /// with Hide. A window that was closed with Close cannot be shown again, and WPF's
        /// resulting exception is only logged.
        /// </summary>
        public void ShowDialog()
        {
            try
            {
                mControl.InvokeOnCheck(() => { mControl.ShowDialog(); });
            }
            catch (Exception e)
            {
                Log.ReportLog.Report.Print.Error(e);
            }
        }

        public void Close()
        {
            try
            {
                // The Closing handler must be detached before Close; otherwise MControl_Closing
                // would cancel this close as well.
                mControl.InvokeOnCheck(() => { mControl.Closing -= MControl_Closing; mControl.Close(); });
            }
            catch (Exception e)
            {
                Log.ReportLog.Report.Print.Error(e);
            }
        }

        /// <summary>
        /// Keeps the window and its subscriptions, so the same helper can call ShowDialog() again
        /// later.
        /// </summary>
        public void Hide()
        {
            try
            {
                mControl.InvokeOnCheck(() => { mControl.Hide(); });
            }
            catch (Exception e)
            {
                Log.ReportLog.Report.Print.Error(e);
            }
        }

        /// <summary>
        /// Replaces the message label's text. SetValue(double, double, string) writes to the same
        /// label.
        /// </summary>
        public void SetContent(string aContent)
        {
            try
            {
                mControl.InvokeOnCheck(() =>
                {
                    mControl.label_Content.Content = aContent;
                });
            }
            catch (Exception e)
            {
                Log.ReportLog.Report.Print.Error(e);
            }
        }

        public void SetTitle(string aTitle)
        {
            try
            {
                mControl.InvokeOnCheck(() =>
                {
                    mControl.label_Title.Content = aTitle;
                });
            }
            catch (Exception e)
            {
                Log.ReportLog.Report.Print.Error(e);
            }
        }

        /// <summary>
        /// Updates the value, the maximum and the message together. The WPF progress bar clamps the
        /// value into its range, so SetValue(12, 10, text) shows a full bar.
        /// </summary>
        public void SetValue(double aCurrent, double aMax, string aContent)
        {
            // The fields are updated outside the try, so they change even if the window update
            // fails.
            mCurrentValue = aCurrent;
            mMaxValue = aMax;
            try
            {
                mControl.InvokeOnCheck(() =>
                {
                    mControl.progressBar_Center.Value = aCurrent;
                    mControl.progressBar_Center.Maximum = aMax;
                    mControl.label_Content.Content = aContent;
                });
            }
            catch (Exception e)
            {
                Log.ReportLog.Report.Print.Error(e);
            }
        }

        /// <summary>
        /// Changes only the value and keeps the current maximum. After SetValue(3, 10), calling
        /// SetValue(5) shows half.
        /// </summary>
        public void SetValue(double aCurrent)
        {
            mCurrentValue = aCurrent;
            try
            {
                mControl.InvokeOnCheck(() =>
                {
                    mControl.progressBar_Center.Value = aCurrent;
                });
            }
            catch (Exception e)
            {
                Log.ReportLog.Report.Print.Error(e);
            }
        }

        /// <summary>
        /// Same as the three-argument overload, but it leaves the message label unchanged.
        /// </summary>
        public void SetValue(double aCurrent, double aMax)
        {
            mCurrentValue = aCurrent;
            mMaxValue = aMax;
            try
            {
                mControl.InvokeOnCheck(() =>
                {
                    mControl.progressBar_Center.Value = aCurrent;
                    mControl.progressBar_Center.Maximum = aMax;
                });
            }
            catch (Exception e)
            {
                Log.ReportLog.Report.Print.Error(e);
            }
        }

    }
}
