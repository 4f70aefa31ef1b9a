using System.Windows;
using System.Windows.Controls;

namespace Pro.ExControls.UserControls.Filter
{
    /// <summary>
    /// TipFilter.xaml 的交互逻辑
    /// </summary>
    public partial class TipFilter : UserControl
    {
        /// <summary>
        /// 构造
        /// </summary>
        public TipFilter()
        {
            // Only loads the XAML layout; this control has no other logic.
            InitializeComponent();
        }
    }
}
