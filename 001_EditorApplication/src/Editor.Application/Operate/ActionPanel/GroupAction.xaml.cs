/*
 * Code-behind for the group action panel; it only loads the XAML, and GroupActionHelper attaches
 * the button, combo box and record count behaviour.
 */
using System.Windows;
using System.Windows.Controls;
using Editor.Application.Manager;
using Editor.Domain.Common;
using Pro.ExControls.UserControls;
namespace Editor.Application.Operate.ActionPanel
{
    /// <summary>
    /// 分组的panel
    /// </summary>
    public partial class GroupAction : UserControl
    {
        #region 初始化
        public GroupAction()
        {
            InitializeComponent();
        }
        #endregion
    }
}
