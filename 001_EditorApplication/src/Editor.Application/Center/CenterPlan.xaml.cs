/*
 * Defines a WPF user control whose constructor only builds the layout declared in its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using Editor.Domain;//引用对象
using Editor.Application.CustomControls.CustomDataGrid;
using Editor.BLL;
using Editor.DalInterface;
using Pro.Common;
using Pro.ServicesAPI;
using Pro.ExControls.UserControls.Filter;
using Editor.Application.Operate;
using System.Windows.Threading;
using Editor.Application.Operate.EditPanel;
using Pro.GardeLio;
using Pro.ExControls.Controls;
namespace Editor.Application.Center
{
    /// <summary>
    /// CenterPlan.xaml 的交互逻辑
    /// </summary>
    public partial class CenterPlan : UserControl
    {
        public CenterPlan()
        {
            // Loads the XAML layout and assigns its named elements, so it must run before any code
            // touches them.
            this.InitializeComponent();
        }
    }
}
