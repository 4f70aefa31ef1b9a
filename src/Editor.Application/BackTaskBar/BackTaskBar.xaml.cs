using System.Windows.Controls;

namespace Editor.Application.BackTaskBar
{
    /// <summary>
    /// 后台任务栏: 转入后台的任务各显示一项, 点击返回前台
    /// </summary>
    public partial class BackTaskBar : UserControl
    {
        public BackTaskBar()
        {
            InitializeComponent();
        }
    }
}
