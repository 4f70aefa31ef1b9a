/*
 * WPF user control whose constructor only loads its layout declared in XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace Editor.Application.Operate.EditPanel
{
    /// <summary>
    /// PlanEdit.xaml 的交互逻辑
    /// </summary>
    public partial class PlanEdit : UserControl
    {
        #region 基本方法
        /// <summary>
        /// 构造
        /// </summary>
        public PlanEdit()
        {
            // Builds the XAML elements; named element fields stay null until this runs.
            InitializeComponent();

        }
        #endregion
    }
}
