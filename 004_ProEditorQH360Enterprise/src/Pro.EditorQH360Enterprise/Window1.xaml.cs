/*
 * Popup window whose content comes only from its XAML markup, loaded by InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using Pro.Common;

namespace Pro.EditorQH360Enterprise
{
    public partial class Window1 : Pro.ExControls.Windows.PopupWindow
    {
        public Window1()
        {
            InitializeComponent();
        }
    }
}
