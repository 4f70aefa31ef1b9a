/*
 * Registers two attached ImageSource values that any element, typically a button, can carry: one
 * image for the normal state and one for the focused or selected state. Both default to null. The
 * static Get and Set pairs read and write them through the element's dependency property store.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Report.ExControls.AttachedProperty
{
    /// <summary>
    /// 自定义按钮左边图标的附加属性，风格！
    /// </summary>
    public class ExButton
    {
        /// <summary>
        /// 按钮左边正常的图标
        /// </summary>
        public static readonly DependencyProperty LeftImageProperty= DependencyProperty.RegisterAttached("LeftImage", typeof(ImageSource), typeof(ExButton), new UIPropertyMetadata(null));
        /// <summary>
        /// Returns null when the element never set LeftImage, because the metadata default is null.
        /// </summary>
        public static ImageSource GetLeftImage(DependencyObject obj)
        {
            return (ImageSource)obj.GetValue(LeftImageProperty);
        }

        public static void SetLeftImage(DependencyObject obj, ImageSource value)
        {
            obj.SetValue(LeftImageProperty, value);
        }
        /// <summary>
        /// 选中时像哪按钮左边的图
        /// </summary>
        public static readonly DependencyProperty LeftImageFocusProperty = DependencyProperty.RegisterAttached("LeftImageFocus", typeof(ImageSource), typeof(ExButton), new UIPropertyMetadata(null));
        public static ImageSource GetLeftImageFocus(DependencyObject obj)
        {
            return (ImageSource)obj.GetValue(LeftImageFocusProperty);
        }

        public static void SetLeftImageFocus(DependencyObject obj, ImageSource value)
        {
            obj.SetValue(LeftImageFocusProperty, value);
        }
    }
}
