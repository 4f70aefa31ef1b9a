/*
 * A check box that carries a long Quality value, registered as an attached property, for its owner
 * to read back when filtering.
 */
using System.Windows;
using System.Windows.Controls;

namespace Pro.ExControls.Controls
{
    public class FilterCheckBox : CheckBox
    {
        /// <summary>
        /// No metadata is given, so an unset Quality reads as 0.
        /// </summary>
        public static readonly DependencyProperty QualityProperty =
           DependencyProperty.RegisterAttached("Quality", typeof(long), typeof(FilterCheckBox));

        /// <summary>
        /// 属性筛选
        /// </summary>
        public long Quality
        {
            get { return (long)GetValue(QualityProperty); }
            set { SetValue(QualityProperty, value); }
        }
    }
}
