using System.Windows.Controls;

namespace Editor.Application.Center
{
    /// <summary>
    /// 电话面板: 操作栏, 筛选标签, 列表, 编辑面板, 搜索框(由 CenterPhoneHelper 控制)
    /// </summary>
    public partial class CenterPhone : UserControl
    {
        public CenterPhone()
        {
            InitializeComponent();
        }
    }
}
