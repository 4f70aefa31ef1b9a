using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Editor.Domain.Common;
using Pro.EditorQH360Enterprise.Manager;
using Pro.ExControls.Windows;
using Pro.ServicesAPI.Model.Common;
using Pro.ServicesAPI.Model.Data;
using Pro.ServicesAPI.Model.Request;

namespace Pro.EditorQH360Enterprise.Controls
{
    /// <summary>
    /// 账户管理: 合同绑定的360账户, 绑定、解绑
    /// </summary>
    public partial class AccountManageWindow : PopupWindow
    {
        public AccountManageWindow()
        {
            InitializeComponent();
            ListBox_Accounts.ItemsSource = UserManager.Accounts;
        }

        private void Button_Bind_Click(object sender, RoutedEventArgs e)
        {
            SetBusy(true);
            MBindAccountReq aReq = new MBindAccountReq { LoginName = TextBox_LoginName.Text, OutId = TextBox_OutId.Text };
            ServiceManager.BindAccountAsync(UserManager.Product.ContractID, aReq, AfterChange);
        }

        private void Button_Unbind_Click(object sender, RoutedEventArgs e)
        {
            List<int> aIDs = ListBox_Accounts.SelectedItems.Cast<AccountViewModel>().Select(a => (int)a.PlatformAccountID).ToList();
            if (aIDs.Count == 0)
            {
                return;
            }
            SetBusy(true);
            ServiceManager.UnbindAccountsAsync(UserManager.Product.ContractID, aIDs, AfterChange);
        }

        /// <summary>
        /// 服务返回后(线程池): 成功时重新加载账户和令牌
        /// </summary>
        private void AfterChange(ServicesResult aResult)
        {
            if (aResult.Status == ResultStatus.成功)
            {
                aResult = UserManager.LoadAccounts();
            }
            InvokeHelper.Invoke(this, () =>
            {
                SetBusy(false);
                ListBox_Accounts.ItemsSource = UserManager.Accounts;
                TextBlock_Error.Text = aResult.Status == ResultStatus.成功 ? string.Empty : UserManager.GetMessage(aResult);
            }, DispatcherPriority.Normal);
        }

        private void SetBusy(bool aBusy)
        {
            Button_Bind.IsEnabled = !aBusy;
            Button_Unbind.IsEnabled = !aBusy;
        }
    }
}
