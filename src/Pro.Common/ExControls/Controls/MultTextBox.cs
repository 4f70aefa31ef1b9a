using System.Windows.Controls;

namespace Pro.ExControls.Controls
{
    /// <summary>
    /// 搜索文本框(中心列表的搜索栏), 用 TextBox 的默认样式
    /// </summary>
    public class MultTextBox : TextBox
    {
    }
}
