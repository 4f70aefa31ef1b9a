/*
 * Code-behind for a user control; its constructor only loads the XAML layout through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Editor.Application.Operate.ActionPanel
{
    /// <summary>
    /// SublinkAction.xaml 的交互逻辑
    /// </summary>
    public partial class SublinkAction : UserControl
    {
        public SublinkAction()
        {
            InitializeComponent();
        }
    }
}
