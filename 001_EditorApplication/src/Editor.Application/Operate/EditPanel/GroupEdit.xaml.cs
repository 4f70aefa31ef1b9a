/*
 * Code-behind for the GroupEdit user control; its constructor only loads the XAML-defined content
 * through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using Pro.ExControls.UserControls;

namespace Editor.Application.Operate.EditPanel
{
    /// <summary>
    /// GroupEdit.xaml 的交互逻辑
    /// </summary>
    public partial class GroupEdit : UserControl
    {
        public GroupEdit()
        {
            InitializeComponent();
        }
    }
}
