/*
 * Registers two attached properties that any dependency object, such as a grid view column, can
 * carry: a header text that defaults to an empty string and a visibility flag that defaults to
 * true. The static Get and Set pairs are the accessors that XAML and code use to read and write
 * them.
 */
using System.Windows;
using System.Windows.Controls;

namespace Report.ExControls.AttachedProperty
{
    /// <summary>
    /// 自定义gridview的附加属性
    /// </summary>
    public class ExColumn
    {


        #region 附加属性【显示列的名称】
        public static readonly DependencyProperty ColumnHeaderProperty =DependencyProperty.RegisterAttached("ColumnHeader", typeof(string), typeof(ExColumn), new UIPropertyMetadata(string.Empty));

        /// <summary>
        /// 列名称的附加属性的帮助类
        /// </summary>
        public static string GetColumnHeader(DependencyObject obj)
        {
            return (string)obj.GetValue(ColumnHeaderProperty);

        }

        public static void SetColumnHeader(DependencyObject obj, string value)
        {
            obj.SetValue(ColumnHeaderProperty, value);
        }
        #endregion

        #region 附加属性【是否可见】

        public static readonly DependencyProperty VisibleProperty =
            DependencyProperty.RegisterAttached("Visible", typeof(bool), typeof(ExColumn), new UIPropertyMetadata(true));
        /// <summary>
        /// 列是否可见的附加属性
        /// </summary>
        public static bool GetVisible(DependencyObject obj)
        {
            // Unboxes the stored value, so an element that never set Visible yields the default
            // true.
            return (bool)obj.GetValue(VisibleProperty);

        }

        public static void SetVisible(DependencyObject obj, bool value)
        {
            obj.SetValue(VisibleProperty, value);
        }
        #endregion
    }
}
