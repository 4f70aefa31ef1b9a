/*
 * Shows one filter condition as a coloured header followed by its content, with a close button.
 * Setting FilterContext rebuilds the text and makes the label visible when the content is
 * non-empty, or collapsed otherwise. Setting FilterHeader redraws only while the label is visible.
 * Closing collapses the label and raises ConditionCloseEvent with the label as sender.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Pro.ExControls.UserControls.Filter
{
    /// <summary>
    /// FilterLabel.xaml 的交互逻辑
    /// </summary>
    public partial class FilterLabel : UserControl
    {
        public event RoutedEventHandler ConditionCloseEvent;
        private string _filterHeader = "";
        private string _filterContext = "";
        private FilterType _type;
        public FilterLabel()
        {
            InitializeComponent();
        }

        #region 属性

        /// <summary>
        /// 筛选标题
        /// </summary>
        public string FilterHeader
        {
            get { return _filterHeader; }
            set
            {
                _filterHeader = value;
                // While collapsed, the new header is only stored and appears at the next
                // FilterContext assignment.
                if (this.Visibility == Visibility.Visible)
                {
                    ConditionLabel.Inlines.Clear();
                    // The header run is drawn in a fixed salmon tone followed by two spaces, while
                    // the tooltip joins header and content without those spaces.
                    ConditionLabel.Inlines.Add(new Run(_filterHeader + "  ")
                    {
                        Foreground = new SolidColorBrush(Color.FromRgb(231, 167, 147))
                    });
                    ConditionLabel.Inlines.Add(_filterContext);
                    ConditionLabel.ToolTip = _filterHeader + _filterContext;
                }
            }
        }

        /// <summary>
        /// 筛选内容
        /// </summary>
        public string FilterContext
        {
            get { return _filterContext; }
            set
            {
                _filterContext = value;
                ConditionLabel.Inlines.Clear();
                // Visibility follows the content: any non-empty value shows the label and null or
                // empty hides it. This is how owners show or clear a condition.
                if (!string.IsNullOrEmpty(_filterContext))
                {
                    ConditionLabel.Inlines.Add(new Run(_filterHeader + "  ")
                    {
                        Foreground = new SolidColorBrush(Color.FromRgb(231, 167, 147))
                    });

                    ConditionLabel.Inlines.Add(_filterContext);
                    ConditionLabel.ToolTip = _filterHeader + _filterContext;
                    this.Visibility = Visibility.Visible;
                }
                else
                {
                    this.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// 筛选类型
        /// </summary>
        public FilterType Type
        {
            // The type is only stored here; nothing in this class reads it.
            get { return _type; }
            set { _type = value; }
        }
        #endregion
        #region 事件
        private void ConditionClose_Click(object sender, RoutedEventArgs e)
        {
            // The label is collapsed before the event is raised, so handlers already see it
            // hidden.
            this.Visibility = Visibility.Collapsed;
            if (ConditionCloseEvent != null)
            {
                ConditionCloseEvent(this, e);
            }
        }

        #endregion
    }
}
