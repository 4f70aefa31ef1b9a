using System.Windows;
using System.Windows.Controls;

namespace Report.ExControls.Controls
{
    /// <summary>
    /// 列表行的勾选框: 显示行的 ProSelected, 点击由列表处理(Tag 是行的标识)
    /// </summary>
    public class BoxLabel : Control
    {
        static BoxLabel()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(BoxLabel), new FrameworkPropertyMetadata(typeof(BoxLabel)));
        }
    }
}
