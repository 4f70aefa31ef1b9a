using System.Windows;
using System.Windows.Controls;

namespace Pro.ExControls.Controls
{
    /// <summary>
    /// 选中数 / 总数
    /// </summary>
    public class CountLabel : Control
    {
        public static readonly DependencyProperty TotalProperty =
            DependencyProperty.Register("Total", typeof(int), typeof(CountLabel), new PropertyMetadata(0));

        public static readonly DependencyProperty NumberProperty =
            DependencyProperty.Register("Number", typeof(int), typeof(CountLabel), new PropertyMetadata(0));

        static CountLabel()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CountLabel), new FrameworkPropertyMetadata(typeof(CountLabel)));
        }

        /// <summary>
        /// 总数
        /// </summary>
        public int Total
        {
            get { return (int)GetValue(TotalProperty); }
            set { SetValue(TotalProperty, value); }
        }

        /// <summary>
        /// 选中数
        /// </summary>
        public int Number
        {
            get { return (int)GetValue(NumberProperty); }
            set { SetValue(NumberProperty, value); }
        }
    }
}
