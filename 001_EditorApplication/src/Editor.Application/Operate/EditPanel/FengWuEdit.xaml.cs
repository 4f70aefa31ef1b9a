/*
 * Code-behind for the FengWuEdit user control. Its constructor only loads the XAML-defined layout
 * through InitializeComponent, with no event wiring or other logic here.
 */
using Pro.ExControls.Windows;
using System.Windows;
using System.Windows.Controls;
using Editor.Application.Common;
using Editor.Application.Command;
using Editor.Domain.CommEnum;
using Editor.Domain.EditorDB;
using Editor.BLL.EditorDB;
using Pro.Common;
using Editor.Domain.Common;
using Editor.Domain.SQL.Model;

namespace Editor.Application.Operate.EditPanel
{
    /// <summary>
    /// FengWuEdit.xaml 的交互逻辑
    /// </summary>
    public partial class FengWuEdit : UserControl
    {
        public FengWuEdit()
        {
            InitializeComponent();
        }
    }
}
