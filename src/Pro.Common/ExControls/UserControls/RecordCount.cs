using System.Windows;
using System.Windows.Controls;

namespace Pro.ExControls.UserControls
{
    /// <summary>
    /// 记录计数: 标签, 记录数, 选中数
    /// </summary>
    public class RecordCount : Control
    {
        public static readonly DependencyProperty RecordLabelStrProperty =
            DependencyProperty.Register("RecordLabelStr", typeof(string), typeof(RecordCount), new PropertyMetadata("记录数："));

        public static readonly DependencyProperty RecordCountTextStrProperty =
            DependencyProperty.Register("RecordCountTextStr", typeof(string), typeof(RecordCount), new PropertyMetadata("0"));

        public static readonly DependencyProperty SelectedCountTextStrProperty =
            DependencyProperty.Register("SelectedCountTextStr", typeof(string), typeof(RecordCount), new PropertyMetadata("0"));

        static RecordCount()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RecordCount), new FrameworkPropertyMetadata(typeof(RecordCount)));
        }

        /// <summary>
        /// 标签
        /// </summary>
        public string RecordLabelStr
        {
            get { return (string)GetValue(RecordLabelStrProperty); }
            set { SetValue(RecordLabelStrProperty, value); }
        }

        /// <summary>
        /// 记录数
        /// </summary>
        public string RecordCountTextStr
        {
            get { return (string)GetValue(RecordCountTextStrProperty); }
            set { SetValue(RecordCountTextStrProperty, value); }
        }

        /// <summary>
        /// 选中数
        /// </summary>
        public string SelectedCountTextStr
        {
            get { return (string)GetValue(SelectedCountTextStrProperty); }
            set { SetValue(SelectedCountTextStrProperty, value); }
        }
    }
}
