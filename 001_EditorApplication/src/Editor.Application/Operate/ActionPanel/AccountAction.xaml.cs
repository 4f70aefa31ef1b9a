/*
 * A user control whose code-behind only loads its XAML layout; it adds no handlers, fields or
 * logic of its own beyond the markup.
 */
using Editor.Domain.CommEnum;
using Pro.ExControls.Windows;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Pro.ServicesAPI;
using Editor.Domain.Common;

namespace Editor.Application.Operate.ActionPanel
{
    /// <summary>
    /// AccountAction.xaml 的交互逻辑
    /// </summary>
    public partial class AccountAction : UserControl
    {
        public AccountAction()
        {
            InitializeComponent();
        }
    }
}
