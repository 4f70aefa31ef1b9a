using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Windows.Markup;
using Pro.ExControls.BaseControl;
using Pro.ExControls.Service;
using Editor.Application.CommonControls;
using Editor.Application.Service;
using Editor.Application.CustomControls;
using Editor.Application.CustomControls.CustomDataGrid;
using Editor.Application.Operate.ActionPanel;
using Editor.Application.Operate.EditPanel;
using System.Windows.Threading;
using Editor.Application.SubPages;
using Pro.ExControls.Controls;
using Pro.ExControls.Extended;
using Pro.ExControls.UserControls.Filter;
using Editor.Application.Models;
using Privonex.Tracking;

namespace Editor.Application.Center
{
    /// <summary>
    /// CenterIdea.xaml 的交互逻辑
    /// </summary>
    public partial class CenterIdea : UserControl
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public CenterIdea()
        {
            InitializeComponent();
        }
    }
}
