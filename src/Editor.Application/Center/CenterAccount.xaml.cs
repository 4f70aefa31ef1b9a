using System.Windows.Controls;

namespace Editor.Application.Center
{
    /// <summary>
    /// 账户面板: 操作栏, 账户信息与编辑, 账户报告(关键词 / 搜索词 / 地域), 由 CenterAccountHelper 控制
    /// </summary>
    public partial class CenterAccount : UserControl
    {
        public CenterAccount()
        {
            InitializeComponent();
        }
    }
}
