/*
 * Keeps a bar of background-task items in step with running TaskCommands. AddBackTask subscribes
 * to a command's cancel and complete events, looks up the account name and adds an item on the
 * control's UI thread. RemoveBackTask drops that item again. The cancel and complete handlers
 * remove items depending on IsAutoClose and the result. ReturenBackTask removes an item, selects
 * its account and reopens the command. After each add or remove, ResizeTaskBar recomputes the
 * widths of all items.
 */
using Report.MainReport.Log;
using Report.Model.Common;
using Pro.Common;
using Pro.ServicesAPI;
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using Editor.Application.BackTaskBar;
using System.Collections.Concurrent;
using Report.Model.Config;
using BLLManager = Report.Bll.BLLManager;
using Report.Model;
using System.Windows.Threading;
using Report.ExControls.Windows;

namespace Report.MainReport.BackTaskBar
{
    public class BackTaskBarHelper
    {
        BackTaskBar mControl;
        /// <summary>
        /// Holds one bar item per command, keyed by aComm.Key.ToString(). It is read on the calling
        /// thread and changed inside UI-thread callbacks.
        /// </summary>
        ConcurrentDictionary<string, BackTaskBarItem> mDicTask = new ConcurrentDictionary<string, BackTaskBarItem>();

        public BackTaskBarHelper(BackTaskBar aBackTaskBar)
        {
            try
            {
                mControl = aBackTaskBar;
                InitControl();
            }
            catch (Exception err)
            {
                ReportLog.Report.Print.Error(err);
            }
        }

        private void InitControl()
        {


        }

        public void AddBackTask(TaskCommand aComm)
        {
            try
            {
                string _Key = aComm.Key.ToString();
                // A command whose key is already shown is ignored, so its events are not
                // subscribed a second time.
                if (!mDicTask.ContainsKey(_Key))
                {
                    aComm.CancelEvent += MCommand_CancelEvent;
                    aComm.CompleteEvent += MCommand_CompleteEvent;

                    // The account id is parsed from the inner key string, and the lookup runs on
                    // the caller's thread before any UI work.
                    var user = BLLManager.AccountManager.D_GetAccountByOID(aComm.Key.Key.ToLong());
                    InvokeHelper.Invoke(mControl, () =>
                    {
                        BackTaskBarItem _Task;
                        _Task = new BackTaskBarItem(user.AccountName, aComm.TaskType, aComm.TaskName, aComm);
                        // Clicking back on the item routes to ReturenBackTask with the same
                        // command.
                        _Task.ReturenTask = ReturenBackTask;
                        mDicTask[_Key] = _Task;
                        mControl.StackPanel_Task.Children.Add(_Task);

                        ResizeTaskBar();
                    });
                }
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }

        public void RemoveBackTask(TaskCommand aComm)
        {
            try
            {
                string _Key = aComm.Key.ToString();
                if (mDicTask.ContainsKey(_Key))
                {
                    InvokeHelper.Invoke(mControl, () =>
                    {
                        // Checks again inside the UI callback because another removal may have
                        // taken the key between the outer check and this dispatch.
                        if (mDicTask.ContainsKey(_Key))
                        {
                            BackTaskBarItem _Task;
                            _Task = mDicTask[_Key];
                            mControl.StackPanel_Task.Children.Remove(_Task);
                            mDicTask.TryRemove(_Key, out _Task);
                        }

                        // Widths are recomputed even when nothing was removed.
                        ResizeTaskBar();
                    });
                }
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }

        public void ReturenBackTask(TaskCommand aComm)
        {
            try
            {
                string _Key = aComm.Key.ToString();
                if (mDicTask.ContainsKey(_Key))
                {
                    // Removes the item first, then switches to the task's account, and only then
                    // shows the command.
                    RemoveBackTask(aComm);
                    Manage.MainManager.ToSelectAccount(aComm.Key.Key.ToLong());
                    aComm.Show();
                }
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }

        private void MCommand_CompleteEvent(TaskCommand comm, bool? result, string message, object data)
        {
            // IsAutoClose is a nullable bool. True removes the item whatever the result; null
            // removes it only when result is true; false keeps it.
            if (comm.IsAutoClose == true && comm.IsAutoClose != null)
            {
                RemoveBackTask(comm);
            }
            else if (comm.IsAutoClose == null && result == true)
            {
                RemoveBackTask(comm);
            }
        }

        private void MCommand_CancelEvent(TaskCommand comm)
        {
            // A cancelled task leaves the bar only when IsAutoClose is true; null and false keep
            // its item.
            if (comm.IsAutoClose == true && comm.IsAutoClose != null)
            {
                RemoveBackTask(comm);
            }
        }

        private void ResizeTaskBar()
        {
            try
            {
                InvokeHelper.InvokeOnCheck(mControl, () =>
                {
                    // Above the maximum, the items share the width that the maximum number of
                    // full-width items would take.
                    if (mDicTask.Count > ReportConfig.BackTaskMaxShow)
                    {
                        // With a maximum of 4, a width of 150 and 6 tasks, each item gets 4 * 150
                        // / 6 = 100.
                        double _Width = ReportConfig.BackTaskMaxShow * ReportConfig.BackTaskWidth / mDicTask.Count;
                        foreach (var __BackTask in mDicTask.Values)
                        {
                            __BackTask.Width = _Width;
                        }
                    }
                    else
                    {
                        // At or below the maximum, every item gets the full configured width.
                        foreach (var __BackTask in mDicTask.Values)
                        {
                            __BackTask.Width = ReportConfig.BackTaskWidth;
                        }
                    }

                }, DispatcherPriority.Normal);

            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }
    }
}
