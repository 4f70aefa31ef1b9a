using System.Windows.Controls;

namespace Editor.Application.Center
{
    /// <summary>
    /// 子链面板: 操作栏, 筛选标签, 列表, 编辑面板, 搜索框(由 CenterSublinkHelper 控制)
    /// </summary>
    public partial class CenterSublink : UserControl
    {
        public CenterSublink()
        {
            InitializeComponent();
        }
    }
}
