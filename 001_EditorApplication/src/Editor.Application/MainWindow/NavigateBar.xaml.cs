/*
 * Navigation bar user control whose constructor only builds its markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Editor.Application.MainWindow
{
    public partial class NavigateBar : UserControl
    {
        public NavigateBar()
        {
            InitializeComponent();
        }
    }
}
