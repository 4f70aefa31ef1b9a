/*
 * Popup notice with two buttons: the go-to button invokes AccountManager's account-management
 * callback and then closes, and the cancel button just closes.
 */
using System.Windows;
using System.Windows.Controls;
using Editor.BLL.Factory;
using Pro.ExControls.Windows;

namespace Editor.Application.MainWindow
{
    public partial class Notice : PopupWindow
    {
        public Notice()
        {
            InitializeComponent();

            this.button_goto.Click += this.NoticeForm_BTN_Click;
            this.button_cancel.Click += this.BrowserQUIT_Click;
        }

        private void BrowserQUIT_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void NoticeForm_BTN_Click(object sender, RoutedEventArgs e)
        {
            // The callback is optional; when it is unset, the popup still closes.
            if (AccountManager.GotoAccountManage != null)
            {
                AccountManager.GotoAccountManage.Invoke();
            }

            this.Close();
        }
    }
}
