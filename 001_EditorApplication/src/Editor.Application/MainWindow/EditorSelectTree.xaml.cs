/*
 * Code-behind for the EditorSelectTree user control; its constructor only calls
 * InitializeComponent to build the XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace Editor.Application.MainWindow
{
    /// <summary>
    /// EditorSelectTree.xaml 的交互逻辑
    /// </summary>
    public partial class EditorSelectTree : UserControl
    {
        public EditorSelectTree()
        {
            InitializeComponent();
        }
    }
}
