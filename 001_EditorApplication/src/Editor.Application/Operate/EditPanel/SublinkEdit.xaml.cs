/*
 * WPF user control code-behind whose only logic is building the elements declared in its XAML
 * markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Editor.Application.Operate.EditPanel
{
    /// <summary>
    /// SublinkEdit.xaml 的交互逻辑
    /// </summary>
    public partial class SublinkEdit : System.Windows.Controls.UserControl
    {
        public SublinkEdit()
        {
            // Loads the XAML-defined content; skipping this leaves the control empty and its named
            // elements unset.
            InitializeComponent();
        }
    }
}
