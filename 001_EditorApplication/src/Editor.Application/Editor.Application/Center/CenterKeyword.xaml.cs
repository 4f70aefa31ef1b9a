using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;

using Pro.Common.Service;
using Pro.Common.Function;

using Editor.Domain;
using Editor.BLL;
using Editor.Application.Edit;
using Editor.Application.Menu.MenuEvent;
using Editor.Application.Menu.MenuEval;
using Editor.Application.CustomControls;
using Editor.Application.CustomControls.Tip;
using Editor.Application.Com;
using Editor.Application.CustomControls.Extension;
using Editor.Application.ThirdControls.DataGrid;
using Editor.Application.Task.TaskEvent;
using Pro.Tool.PerformanceMonitor;
using Editor.Application.Column;

namespace Editor.Application.Center
{
    /// <summary>
    /// CenterKeyword.xaml 的交互逻辑
    /// </summary>
    public partial class CenterKeyword : System.Windows.Controls.UserControl
    {
        #region 构造函数
        //构造函数
        public CenterKeyword()
        {
            using (METHOD_DURATION.TOTAL())
            {
                InitializeComponent();
            }
        }
        #endregion
    }
}
