/*
 * Code-behind for a user control whose constructor only loads its markup-defined content, wrapped
 * in a disposable scope.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;


using Editor.Domain;
using Editor.BLL;
using Editor.Application.CustomControls;
using Pro.Tool.PerformanceMonitor;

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
            // The scope object is disposed when the block exits, even if loading throws.
            using (METHOD_DURATION.TOTAL())
            {
                // Named elements from the markup are set only after this call, so code using them
                // must come after it.
                InitializeComponent();
            }
        }
        #endregion
    }
}
