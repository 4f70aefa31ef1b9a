using System.Windows.Controls;

namespace Editor.Application.Center
{
    /// <summary>
    /// 凤舞面板: 操作栏, 筛选标签, 列表, 编辑面板, 搜索框(由 CenterFengWuHelper 控制)
    /// </summary>
    public partial class CenterFengWu : UserControl
    {
        public CenterFengWu()
        {
            InitializeComponent();
        }
    }
}
