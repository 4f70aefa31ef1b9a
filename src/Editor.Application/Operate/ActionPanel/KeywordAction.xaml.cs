using System.Windows.Controls;

namespace Editor.Application.Operate.ActionPanel
{
    /// <summary>
    /// 关键词操作栏(由 KeywordActionHelper 控制)
    /// </summary>
    public partial class KeywordAction : UserControl
    {
        public KeywordAction()
        {
            InitializeComponent();
        }
    }
}
