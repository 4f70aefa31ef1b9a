using System.Windows.Controls;

namespace Editor.Application.Operate.ActionPanel
{
    /// <summary>
    /// Interaction logic for QuickAction.xaml
    /// </summary>
    public partial class QuickAction : UserControl
    {
        /// <summary>
        /// Must run first, because the named elements declared in the XAML are null until
        /// InitializeComponent loads them.
        /// </summary>
        public QuickAction()
        {
            InitializeComponent();
        }
    }
}
