/*
 * Code-behind for an account editing user control; its constructor only loads the XAML-defined
 * layout.
 */
using Editor.Domain.Common;
using Pro.Common;
using Pro.GardeLio;
using System.Windows;
using System.Windows.Controls;

namespace Editor.Application.Operate.EditPanel
{
    /// <summary>
    /// 账户编辑
    /// </summary>
    public partial class AccountEdit : UserControl
    {
        public AccountEdit()
        {
            InitializeComponent();
        }
    }
}
