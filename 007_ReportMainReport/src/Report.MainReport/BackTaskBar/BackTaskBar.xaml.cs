/*
 * Code-behind for the background task bar; its constructor only loads the XAML layout, including
 * the StackPanel_Task panel that holds task items.
 */
using System.Windows;
using System.Windows.Controls;

namespace Report.MainReport.BackTaskBar
{
    /// <summary>
    /// BackTaskBar.xaml 的交互逻辑
    /// </summary>
    public partial class BackTaskBar : UserControl
    {
        public BackTaskBar()
        {
            InitializeComponent();
        }
    }
}
