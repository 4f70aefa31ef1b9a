using System.Windows.Controls;

namespace Editor.Application.Center
{
    /// <summary>
    /// 推广组面板: 操作栏, 筛选标签, 列表, 编辑面板, 搜索框(由 CenterGroupHelper 控制)
    /// </summary>
    public partial class CenterGroup : UserControl
    {
        public CenterGroup()
        {
            InitializeComponent();
        }
    }
}
