using System.Windows.Controls;

namespace Editor.Application.MainWindow
{
    /// <summary>
    /// 编辑器中间区域: 报告时段与设备, 账户 / 计划 / 推广组 / 关键词 / 创意与子链 / 电话 / 凤舞 各面板(由 CenterGridHelper 控制)
    /// </summary>
    public partial class CenterGrid : UserControl
    {
        public CenterGrid()
        {
            InitializeComponent();
            // 关闭报告: 回到不显示报告的时段
            Button_ReportClose.Click += (s, e) => DateFrame_ReportRange.Close();
        }
    }
}
