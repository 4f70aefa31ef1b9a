/*
 * Window whose DragWindow handler calls DragMove, so when wired to a mouse-button-down event the
 * window can be moved by dragging its content.
 */
using System.Windows;
using System.Windows.Input;

namespace Report.MainReport.CustomProgressBar
{
    /// <summary>
    /// CustomProgressBar.xaml 的交互逻辑
    /// </summary>
    public partial class CustomProgressBar : Window
    {
        public CustomProgressBar()
        {
            InitializeComponent();
        }

        private void DragWindow(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }
    }


}
