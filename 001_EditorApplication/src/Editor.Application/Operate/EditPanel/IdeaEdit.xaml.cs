/*
 * WPF user control whose code-behind does nothing beyond loading the layout declared in its paired
 * XAML.
 */
using System.Windows.Controls;

namespace Editor.Application.Operate.EditPanel
{
    /// <summary>
    /// IdeaEdit.xaml 的交互逻辑
    /// </summary>
    public partial class IdeaEdit : UserControl
    {
        #region 生命周期

        /// <summary>
        ///     构造函数
        /// </summary>
        public IdeaEdit()
        {
            // Builds the control tree from the XAML; named child elements are null until this call
            // returns.
            InitializeComponent();
        }

        #endregion
    }
}
