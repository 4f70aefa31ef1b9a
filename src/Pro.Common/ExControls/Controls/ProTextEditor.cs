using ICSharpCode.AvalonEdit;

namespace Pro.ExControls.Controls
{
    /// <summary>
    /// 多行文本编辑器(关键词, 否定词, 排除IP: 一行一个)
    /// </summary>
    public class ProTextEditor : TextEditor
    {
    }
}
