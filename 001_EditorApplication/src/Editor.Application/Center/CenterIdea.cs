/*
 * A WPF user control whose constructor only builds its visual content from markup, with no state
 * or behavior of its own in the code shown.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Windows.Markup;
using Editor.Application.CustomControls;
using Editor.Application.CustomControls.CustomDataGrid;
using Editor.Application.Operate.ActionPanel;
using Editor.Application.Operate.EditPanel;
using System.Windows.Threading;
using Pro.ExControls.Controls;
using Pro.ExControls.UserControls.Filter;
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
            // Loads the control's markup and connects its named elements, so any code that uses
            // those elements must run after this call.
            InitializeComponent();
        }
    }
}
