using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Editor.Application.Manager;
using Editor.Domain.Common;
using Pro.ExControls.Windows;

namespace Editor.Application.CustomControls.CustomProgressBar
{
    /// <summary>
    /// 任务进度窗口: ShowDialog 开始执行任务并显示进度, 任务完成时关闭(不自动关闭或失败时显示结果);
    /// 可取消, 可转入后台任务栏(从任务栏返回时再次显示)
    /// </summary>
    public class TaskProgressBar
    {
        private readonly TaskCommand mCommand;
        private readonly bool mShowCancel;
        private readonly bool mShowSwitch;
        private readonly bool mIsIndeterminate;

        private PopupWindow mWindow;
        private TextBlock mMessage;
        private ProgressBar mProgress;
        private Button mCancel;

        public TaskProgressBar(TaskCommand aCommand, bool aShowCancel, bool aShowSwitch = false, bool aIsIndeterminate = false)
        {
            mCommand = aCommand;
            mShowCancel = aShowCancel;
            mShowSwitch = aShowSwitch;
            mIsIndeterminate = aIsIndeterminate;
            if (mCommand == null) return;
            mCommand.CompleteEvent += Command_CompleteEvent;
            mCommand.ReportValueEvent += Command_ReportValueEvent;
            mCommand.ReportMessageEvent += (t, m) => OnWindow(() => mMessage.Text = m == null ? "" : m.ToString());
            mCommand.CancelEvent += t => OnWindow(() => mMessage.Text = "正在取消...");
            mCommand.ShowEvent += t => OnUI(Show);
        }

        /// <summary>
        /// 执行任务(参数交给工作方法)并显示进度
        /// </summary>
        public void ShowDialog(params object[] aParams)
        {
            if (mCommand == null) return;
            OnUI(() =>
            {
                CreateWindow();
                if (!mCommand.IsExcute) mCommand.AsynExcute(aParams);
                Show();
            });
        }

        private void Show()
        {
            if (mCommand.IsComplate || mCommand.IsHidden || mWindow == null || mWindow.IsVisible) return;
            mWindow.Owner = System.Windows.Application.Current.MainWindow;
            mWindow.WindowStartupLocation = mWindow.Owner == null ? WindowStartupLocation.CenterScreen : WindowStartupLocation.CenterOwner;
            mWindow.ShowDialog();
            // 从后台返回时重新建窗口
            if (!mCommand.IsComplate) CreateWindow();
        }

        private void CreateWindow()
        {
            mMessage = new TextBlock() { Text = mCommand.TaskName, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 0, 0, 8) };
            mProgress = new ProgressBar() { Height = 18, Minimum = 0, Maximum = 1, IsIndeterminate = mIsIndeterminate };
            mCancel = new Button() { Content = "取消", Width = 75, Margin = new Thickness(8, 0, 0, 0), Visibility = mShowCancel ? Visibility.Visible : Visibility.Collapsed };
            mCancel.Click += Cancel_Click;
            Button switchButton = new Button() { Content = "后台运行", Width = 75, Visibility = mShowSwitch ? Visibility.Visible : Visibility.Collapsed };
            switchButton.Click += Switch_Click;
            StackPanel buttons = new StackPanel() { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(0, 10, 0, 0) };
            buttons.Children.Add(switchButton);
            buttons.Children.Add(mCancel);
            StackPanel content = new StackPanel() { Margin = new Thickness(12) };
            content.Children.Add(mMessage);
            content.Children.Add(mProgress);
            content.Children.Add(buttons);
            mWindow = new PopupWindow() { Title = mCommand.TaskName, Width = 400, SizeToContent = SizeToContent.Height, Content = content };
            mWindow.Closing += Window_Closing;
            mProgress.Value = mCommand.MaxValue > 0 ? mCommand.CurrrentValue / mCommand.MaxValue : 0;
        }

        #region 任务事件

        private void Command_ReportValueEvent(TaskCommand aTask, double aValue, double aMaxValue, object aData)
        {
            OnWindow(() => mProgress.Value = aMaxValue > 0 ? Math.Min(1, aValue / aMaxValue) : 0);
        }

        /// <summary>
        /// 完成: 自动关闭; 不自动关闭或失败时显示结果, 按钮改为关闭
        /// </summary>
        private void Command_CompleteEvent(TaskCommand aTask, bool? aResult, string aMessage, object aData)
        {
            OnUI(() =>
            {
                if (mWindow == null || !mWindow.IsVisible)
                {
                    if (aResult == false && !string.IsNullOrEmpty(aMessage)) MessageDialog.Show(aMessage, aTask.TaskName, MessageBoxButton.OK);
                    return;
                }
                if (aTask.IsAutoClose == true && aResult != false)
                {
                    mWindow.Close();
                    return;
                }
                mProgress.IsIndeterminate = false;
                mProgress.Value = aResult == true ? 1 : mProgress.Value;
                mMessage.Text = string.IsNullOrEmpty(aMessage) ? aTask.TaskName : aMessage;
                mCancel.Content = "关闭";
                mCancel.Visibility = Visibility.Visible;
            });
        }

        #endregion

        #region 窗口事件

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            if (mCommand.IsComplate) mWindow.Close();
            else ToCancel();
        }

        /// <summary>
        /// 转入后台: 任务栏显示, 点击任务栏时返回
        /// </summary>
        private void Switch_Click(object sender, RoutedEventArgs e)
        {
            if (mCommand.IsComplate) return;
            mCommand.Hidden();
            MainManager.AddBackTask(mCommand);
            mWindow.Close();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (mCommand.IsComplate || mCommand.IsHidden) return;
            e.Cancel = true;
            if (mShowCancel) ToCancel();
        }

        private void ToCancel()
        {
            if (!mCommand.IsCancel && MessageDialog.Show("确认取消当前操作?", "取消", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                mCommand.Cancel();
            }
        }

        #endregion

        private void OnWindow(Action aAction)
        {
            OnUI(() =>
            {
                if (mWindow != null) aAction();
            });
        }

        private static void OnUI(Action aAction)
        {
            if (System.Windows.Application.Current == null) return;
            System.Windows.Application.Current.Dispatcher.BeginInvoke(aAction);
        }
    }
}
