using System;
using System.Windows;
using System.Windows.Threading;
using Editor.Domain.Common;
using Pro.EditorQH360Enterprise.Controls;
using Pro.EditorQH360Enterprise.Manager;
using Pro.ExControls.Windows;
using Pro.ServicesAPI.Model.Common;
using Pro.ServicesAPI.Model.Data;
using System.Collections.Generic;
using Report.MainReport;
using Editor.Application.MainWindow;

namespace Pro.EditorQH360Enterprise
{
    /// <summary>
    /// 壳子主窗体: 登录用户的产品和账户, 承载编辑器和报告模块
    /// </summary>
    public partial class MainWindow : ProWindow
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        #region 加载

        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (UserManager.PlatformUser != null)
                {
                    TextBlock_User.Text = UserManager.PlatformUser.UserName;
                }
                ServicesResult aResult = null;
                LoadTask aTask = new LoadTask((t, p) =>
                {
                    aResult = UserManager.LoadUserData();
                    return aResult.Status == ResultStatus.成功;
                });
                LoadProgressBar aProgressBar = new LoadProgressBar(aTask);
                // after the progress bar's own handler, so that it closes first
                aTask.CompleteEvent += (t, r, m) => InvokeHelper.Invoke(this, () => LoadComplete(aResult), DispatcherPriority.Normal);
                aProgressBar.ToShowDialog();
            }
            catch (Exception ex)
            {
                Logging.LogContext.GetLogParent().Print.Error(ex);
            }
        }

        private void LoadComplete(ServicesResult aResult)
        {
            if (UserManager.Product != null)
            {
                TextBlock_Product.Text = UserManager.Product.ProductName;
                Button_AccountManage.IsEnabled = true;
            }
            if (aResult == null || aResult.Status != ResultStatus.成功)
            {
                ShowMessage(aResult == null ? "加载失败" : UserManager.GetMessage(aResult));
                return;
            }
            ListBox_Accounts.ItemsSource = UserManager.Accounts;

            // 编辑器与报告模块: 先给它们账户钩子, 再放进各自的页
            EditorModule.SetHooks(() => Button_AccountManage_Click(this, null));
            Grid_Editor.Children.Add(new EditorWindow());
            ReportModule.SetHooks();
            Grid_Report.Children.Add(new ReportMain());
        }

        #endregion

        #region 账户管理

        private void Button_AccountManage_Click(object sender, RoutedEventArgs e)
        {
            List<AccountViewModel> aBefore = UserManager.Accounts;
            new AccountManageWindow { Owner = this }.ShowDialog();
            ListBox_Accounts.ItemsSource = UserManager.Accounts;
            ReportModule.SyncAccounts(aBefore, UserManager.Accounts);
            EditorModule.SyncAccounts(aBefore, UserManager.Accounts);
        }

        #endregion

        internal static void ShowMessage(string aMessage)
        {
            new MessageWindow { Desc = aMessage, ButtonType = MessageBoxButton.OK, Owner = Application.Current.MainWindow }.ShowDialog();
        }
    }
}
