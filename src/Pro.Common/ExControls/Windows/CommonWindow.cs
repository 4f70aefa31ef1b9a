using System.Windows;
using System.Windows.Controls;

namespace Pro.Common.ExControls.Windows
{
    /// <summary>
    /// 窗体基类: 模板中的遮罩层
    /// </summary>
    public class CommonWindow : Window
    {
        public virtual Grid WindowLayer
        {
            get { return null; }
        }
    }
}
