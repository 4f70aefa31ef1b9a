/*
 * A modal popup that shows an indeterminate progress bar while a LoadTask runs, but only if the
 * task has not finished within a short delay. ToShowDialog calls the task's AsynExcute on a
 * thread-pool thread and then polls the task's cancel and complete flags. If neither flag is set
 * after the wait, ShowProgressBar opens the dialog through the progress bar's dispatcher. When the
 * task raises its completion event, the handler unsubscribes and closes the window. showLock and
 * showflag stop the dialog from opening twice.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Concurrent;
using System.Threading;
using System.Windows.Threading;
using Editor.Domain.Common;
using Editor.Domain;
using Pro.ExControls.Windows;
using System.Windows;
using Pro.Common;

namespace Pro.EditorQH360Enterprise.Controls
{
    /// <summary>
    /// LoadProgressBar.xaml 的交互逻辑
    /// </summary>
    public partial class LoadProgressBar : PopupWindow
    {

        /// <summary>
        /// 工作对象
        /// </summary>
        LoadTask _Task;

        /// <summary>
        /// Number of wait-loop iterations before the dialog is shown; each iteration sleeps 1 ms,
        /// so the default of 200 means a delay of at least about 200 ms.
        /// </summary>
        int DelaySleepTime
        {
            get;
            set;
        }

        /// <summary>
        /// Null until the first show, then set to true under showLock and never reset, so later
        /// ShowProgressBar calls return without opening a second dialog.
        /// </summary>
        bool? showflag = null;
        object showLock = MyTools.NewGuid();
        public LoadProgressBar(LoadTask aTask)
        {
            DelaySleepTime = 200;
            _Task = aTask;
            InitializeComponent();

            // Subscribing here, before ToShowDialog runs the task, means a completion raised early
            // still reaches When_CompleteEvent.
            InitData();
        }

        /// <summary>
        /// 初始化(注册事件)
        /// </summary>
        void InitData()
        {
            try
            {
                // The task reports no progress value, so the bar only animates.
                MyProgressBar.IsIndeterminate = true;
                _Task.CancelEvent += new LoadTask.CancelEventHandler(When_CancelEvent);
                _Task.CompleteEvent += new LoadTask.CompleteEventHandler(When_CompleteEvent);
            }
            catch (Exception ex)
            {
                Logging.LogContext.GetLogParent().Print.Error(ex);
            }
        }

        /// <summary>
        /// 显示(异步方式)
        /// </summary>
        public void ToShowDialog(params object[] Params)
        {
            try
            {
                // The work runs off the calling thread so the caller returns at once, and failures
                // inside the callback are logged instead of escaping the pool thread.
                ThreadPool.QueueUserWorkItem(new WaitCallback((o) =>
                {
                    try
                    {
                        if (_Task != null)
                        {
                            _Task.AsynExcute(Params);
                        }

                        // For example, if the task completes after about 50 ms, the loop sees
                        // IsComplate near iteration 50 and returns, so the dialog never appears.
                        for (int i = 0; i < DelaySleepTime; i++)
                        {
                            if (_Task.IsCancel || _Task.IsComplate)
                            {
                                return;
                            }
                            //延时
                            Thread.Sleep(1);
                            Editor.Domain.Common.DoEventHelper.DoEvent();
                        }
                        // Covers a task that finishes during the last iteration of the loop.
                        if (_Task.IsCancel || _Task.IsComplate)
                        {
                            return;
                        }
                        ShowProgressBar(null);
                    }
                    catch (Exception ex)
                    {
                        Logging.LogContext.GetLogParent().Print.Error(ex);
                    }
                }));
            }
            catch (Exception ex)
            {
                Logging.LogContext.GetLogParent().Print.Error(ex);
            }
        }


        /// <summary>
        /// 显示进度条
        /// </summary>
        private void ShowProgressBar(object a)
        {
            try
            {
                lock (showLock)
                {
                    // The flags are checked again inside the lock, so a completion that lands
                    // after the polling check still prevents the dialog from showing.
                    if (_Task.IsCancel || _Task.IsComplate)
                        return;
                    if (showflag == true)
                    {
                        return;
                    }
                    else
                    {
                        showflag = true;
                    }
                }

                // ShowDialog must run on the thread that owns the window, so it is dispatched
                // through MyProgressBar; it blocks there until Close is called.
                Editor.Domain.Common.InvokeHelper.InvokeOnCheck(MyProgressBar, new Action(() =>
                {
                    this.Owner = Application.Current.MainWindow;
                    this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    this.ShowDialog();
                }), DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                Logging.LogContext.GetLogParent().Print.Error(ex);
            }
        }

        /// <summary>
        /// 隐藏进度条
        /// </summary>
        private void HideProgressBar(bool? aResult, string a)
        {
            try
            {
                //确保线程安全
                lock (showLock)
                {
                    // The newly created delegates still remove the earlier handlers, because
                    // delegate equality compares the target and the method.
                    _Task.CancelEvent -= new LoadTask.CancelEventHandler(When_CancelEvent);
                    _Task.CompleteEvent -= new LoadTask.CompleteEventHandler(When_CompleteEvent);
                }
                // Completion may be raised off the UI thread, so Close is dispatched, and closing
                // the window ends the pending ShowDialog call.
                Editor.Domain.Common.InvokeHelper.Invoke(MyProgressBar, new Action(() =>
                {
                    this.Close();
                }), DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                Logging.LogContext.GetLogParent().Print.Error(ex);
            }
        }

        /// <summary>
        /// Nothing is handled here; cancellation only keeps the dialog from opening, through the
        /// IsCancel checks in the wait loop and in ShowProgressBar.
        /// </summary>
        void When_CancelEvent(LoadTask aTask)
        {
        }

        private void When_CompleteEvent(LoadTask aTask, bool? result, string a = "")
        {
            HideProgressBar(result, a);
        }
    }
}
