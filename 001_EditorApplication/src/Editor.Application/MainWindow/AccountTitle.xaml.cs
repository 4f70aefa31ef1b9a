/*
 * Code-behind for the AccountTitle user control; its constructor only builds the XAML-defined
 * layout.
 */
using System.Windows.Controls;

namespace Editor.Application.MainWindow
{
    /// <summary>
    /// AccountTitle.xaml 的交互逻辑
    /// </summary>
    public partial class AccountTitle : UserControl
    {
        public AccountTitle()
        {
            InitializeComponent();
        }
    }
}
