/*
 * Code-behind for the PlanAction user control; its constructor only loads the XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace Editor.Application.Operate.ActionPanel
{
    /// <summary>
    /// PlanAction.xaml 的交互逻辑
    /// </summary>
    public partial class PlanAction : System.Windows.Controls.UserControl 
    {
        public PlanAction()
        {
            InitializeComponent();
        }

    }
}
