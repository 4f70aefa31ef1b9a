using System;
using System.Collections.Concurrent;
using System.Windows;
using System.Windows.Controls;
using Editor.Application.Manager;
using Editor.Domain.Common;
using Pro.Common;

namespace Editor.Application.BackTaskBar
{
    /// <summary>
    /// 后台任务栏的控制: 每个账户的后台任务一项(账户名 - 任务名 进度), 完成或取消时移除, 点击时返回前台
    /// </summary>
    public class BackTaskBarHelper
    {
        private readonly BackTaskBar mControl;
        private readonly ConcurrentDictionary<string, Button> mDicTask = new ConcurrentDictionary<string, Button>();

        public BackTaskBarHelper(BackTaskBar aControl)
        {
            mControl = aControl;
        }

        public void AddBackTask(TaskCommand aComm)
        {
            if (aComm == null || aComm.Key == null || mDicTask.ContainsKey(aComm.Key.ToString())) return;
            var account = Editor.BLL.Factory.AccountManager.GetAccountByID(MyConvert.ToLong(aComm.Key.Key));
            string name = (account == null ? "" : account.AccountName + " - ") + aComm.TaskName;
            aComm.CompleteEvent += Command_CompleteEvent;
            aComm.ReportValueEvent += Command_ReportValueEvent;
            InvokeHelper.InvokeOnCheck(mControl, () =>
            {
                Button item = new Button() { Content = name, Tag = aComm, Margin = new Thickness(2), ToolTip = "点击返回" };
                item.Click += (s, e) => MainManager.ReturenBackTask(aComm);
                mDicTask[aComm.Key.ToString()] = item;
                mControl.StackPanel_Task.Children.Add(item);
            });
        }

        public void RemoveBackTask(TaskCommand aComm)
        {
            if (aComm == null || aComm.Key == null) return;
            aComm.CompleteEvent -= Command_CompleteEvent;
            aComm.ReportValueEvent -= Command_ReportValueEvent;
            Button item;
            if (mDicTask.TryRemove(aComm.Key.ToString(), out item))
            {
                InvokeHelper.InvokeOnCheck(mControl, () => mControl.StackPanel_Task.Children.Remove(item));
            }
        }

        /// <summary>
        /// 返回前台: 移出任务栏, 任务重新显示其进度窗口
        /// </summary>
        public void ReturenBackTask(TaskCommand aComm)
        {
            RemoveBackTask(aComm);
            if (aComm != null && !aComm.IsComplate && aComm.IsHidden) aComm.Show();
        }

        private void Command_CompleteEvent(TaskCommand aTask, bool? aResult, string aMessage, object aData)
        {
            RemoveBackTask(aTask);
        }

        private void Command_ReportValueEvent(TaskCommand aTask, double aValue, double aMaxValue, object aData)
        {
            Button item;
            if (aTask.Key == null || !mDicTask.TryGetValue(aTask.Key.ToString(), out item)) return;
            string text = aTask.TaskName + (aMaxValue > 0 ? " " + (int)(aValue * 100 / aMaxValue) + "%" : "");
            mControl.Dispatcher.BeginInvoke(new Action(() => item.ToolTip = text));
        }
    }
}
