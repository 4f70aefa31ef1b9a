/*
 * Shows a strip of active filter conditions: a template label, a text-search label, a source
 * label, a pool of column-header labels and a clear button, all collapsed at first. InitFilter
 * builds the header pool from HeaderCount. Each header label is bound to a column by storing a tag
 * in its Tag, and GetHeaderLabel finds the label holding a tag or claims a free one. Every setter
 * that changes content or visibility calls SetClearVisibility, which shows the clear button when
 * two or more conditions are visible and hides the whole control when none are. Close clicks on
 * labels are forwarded through the public events so the caller can drop the matching condition.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Pro.ExControls.UserControls.Filter
{
    /// <summary>
    /// FilterControl.xaml 的交互逻辑
    /// </summary>
    public partial class FilterControl : UserControl
    {
        private bool _isExact = false;
        /// <summary>
        /// Defaults to 4 header labels; changing the value calls InitFilter to rebuild the pool.
        /// </summary>
        public static readonly DependencyProperty HeaderCountProperty =
          DependencyProperty.Register
          ("HeaderCount",
          typeof(int),
          typeof(FilterControl), new PropertyMetadata(4,
          new PropertyChangedCallback(HeaderCountPropertyChangedCallBack)));

        /// <summary>
        /// Everything is collapsed here. The control appears only after a caller fills a condition
        /// and SetClearVisibility runs.
        /// </summary>
        public FilterControl()
        {
            InitializeComponent();

            this.FilterTemplate.Visibility = Visibility.Collapsed;
            this.FilterText.Visibility = Visibility.Collapsed;
            this.FilterReport.Visibility = Visibility.Collapsed;
            this.FilterClear.Visibility = Visibility.Collapsed;

            // HeaderList comes from a field initializer, so it already exists when this first
            // InitFilter runs.
            InitFilter();

            this.Visibility = Visibility.Collapsed;
        }

        private static void BorderBrushPropertyChangedCallBack(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FilterControl control = (FilterControl)d;
            control.aBorder.BorderBrush = control.BorderBrush;
        }
        private static void HeaderCountPropertyChangedCallBack(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FilterControl control = (FilterControl)d;
            control.InitFilter();
        }

        private void InitFilter()
        {
            // The list is cleared before refilling, so HeaderList holds exactly HeaderCount labels
            // afterwards.
            HeaderList.Clear();
            for (int i = 0; i < HeaderCount; i++)
            {
                FilterLabel headercontorl = new FilterLabel();
                headercontorl.VerticalAlignment = VerticalAlignment.Center;
                headercontorl.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#fceee9"));
                headercontorl.ConditionCloseEvent += new RoutedEventHandler(Header_ConditionCloseEvent);
                headercontorl.FilterHeader = "列筛选：";
                headercontorl.Margin = new Thickness(0, 0, 15, 0);
                headercontorl.Visibility = Visibility.Collapsed;
                // Each label is inserted at index 0, so the header labels come before the children
                // already in MyStackPanel, with the last one created first.
                this.MyStackPanel.Children.Insert(0, headercontorl);
                HeaderList.Add(headercontorl);
            }
            // Exposes the panel so outside code can place its own elements next to the labels.
            MainStackPanel = this.MyStackPanel;
        }

        private void Header_ConditionCloseEvent(object sender, RoutedEventArgs e)
        {
            // Wired to each header label's ConditionCloseEvent; by the time it runs, the label has
            // already collapsed itself.
            FilterLabel control = sender as FilterLabel;
            if (this.FilterHeaderCloseEvent != null)
            {
                // The event is raised with the label's Tag, the column tag, as sender rather than
                // the label itself.
                this.FilterHeaderCloseEvent(control.Tag, e);
            }
            // The lookup finds this same label because it still holds the tag. Clearing Tag then
            // frees the label for reuse by GetHeaderLabel.
            if (control != null && control.Tag != null && GetHeaderLabel(control.Tag.ToString()) != null)
            {
                control.Tag = null;
            }
        }

        #region 属性
        public event RoutedEventHandler FilterTemplateCloseEvent;
        public event RoutedEventHandler FilterHeaderCloseEvent;
        public event RoutedEventHandler FilterTextCloseEvent;
        public event RoutedEventHandler FilterViewCloseEvent;
        public event RoutedEventHandler FilterReportCloseEvent;
        public event RoutedEventHandler FilterClearEvent;

        /// <summary>
        /// 样式
        /// </summary>
        public string FilterTemplateContext
        {
            get { return FilterTemplate.FilterContext; }
            set
            {
                FilterTemplate.FilterContext = value;
                SetClearVisibility();
            }
        }

        /// <summary>
        /// Returns true only when a label for aIndexFlag exists or can be claimed and aDesc is
        /// non-empty. Setting the label's FilterContext is what makes it visible. The lookup may
        /// reserve a free label for aIndexFlag even when false is returned.
        /// </summary>
        public bool FilterHeaderContext(string aIndexFlag, string aDesc)
        {
            FilterLabel label = GetHeaderLabel(aIndexFlag);
            if (label != null && !string.IsNullOrEmpty(aDesc))
            {
                label.FilterContext = aDesc;
                SetClearVisibility();
                return true;
            }
            return false;
        }
        /// <summary>
        /// 文本
        /// </summary>
        public string FilterTextContext
        {
            get { return FilterText.FilterContext; }
            set
            {
                FilterText.FilterContext = value;
                SetClearVisibility();
            }
        }
        /// <summary>
        /// 来源
        /// </summary>
        public string FilterReportContext
        {
            get { return FilterReport.FilterContext; }
            set
            {
                FilterReport.FilterContext = value;
                SetClearVisibility();
            }
        }

        /// <summary>
        /// 样式的显示状态
        /// </summary>
        public Visibility FilterTemplateVisibility
        {
            get { return FilterTemplate.Visibility; }
            set
            {
                FilterTemplate.Visibility = value;
                SetClearVisibility();
            }
        }

        /// <summary>
        /// An unknown tag claims a free label, as every GetHeaderLabel call does. Collapsing a
        /// label clears its Tag, which returns the slot to the free pool.
        /// </summary>
        public void FilterHeaderVisibility(Visibility visibility, string tag)
        {
            FilterLabel label = GetHeaderLabel(tag);
            if (label != null)
            {
                label.Visibility = visibility;
                if (label.Visibility == Visibility.Collapsed)
                {
                    label.Tag = null;
                }
                SetClearVisibility();
            }
        }

        /// <summary>
        /// Applies to every header label, so collapsing them all frees every slot at once.
        /// </summary>
        public void FilterHeaderVisibilityAll(Visibility visibility)
        {
            foreach (FilterLabel control in HeaderList)
            {
                control.Visibility = visibility;
                if (control.Visibility == Visibility.Collapsed)
                {
                    control.Tag = null;
                }
            }
            SetClearVisibility();
        }

        /// <summary>
        /// 文本的显示状态
        /// </summary>
        public Visibility FilterTextVisibility
        {
            get { return FilterText.Visibility; }
            set
            {
                FilterText.Visibility = value;
                SetClearVisibility();
            }
        }
        /// <summary>
        /// 来源的显示状态
        /// </summary>
        public Visibility FilterReportVisibility
        {
            get { return FilterReport.Visibility; }
            set
            {
                FilterReport.Visibility = value;
                SetClearVisibility();
            }
        }

        /// <summary>
        /// 精确搜索
        /// </summary>
        public bool IsExact
        {
            get { return _isExact; }
            set
            {
                // Only changes the prefix on the text label. FilterLabel redraws it at once only
                // while that label is visible.
                _isExact = value;
                if (value)
                    FilterText.FilterHeader = "精确搜索:";
                else
                    FilterText.FilterHeader = "搜索:";
            }
        }

        /// <summary>
        /// 标头的个数
        /// </summary>
        public int HeaderCount
        {
            get { return (int)GetValue(HeaderCountProperty); }
            set { SetValue(HeaderCountProperty, value); }
        }

        /// <summary>
        /// 外部可操作的StackPanel
        /// </summary>
        public StackPanel MainStackPanel { get; set; }

        /// <summary>
        /// 头部控件列表
        /// </summary>
        public List<FilterLabel> HeaderList = new List<FilterLabel>();
        
        /// <summary>
        /// 设置清空按钮
        /// </summary>
        public void SetClearVisibility()
        {
            // Counts the visible conditions: text, template, each header label and source.
            // Example: a text search plus one column filter gives 2, so both the clear button and
            // the control show. A single template condition gives 1, which shows the control
            // without the clear button.
            int count = 0;
            if (FilterTextVisibility == Visibility.Visible) 
            { 
                count++; 
            }
            if (FilterTemplateVisibility == Visibility.Visible)
            { 
                count++;
            }

            foreach (FilterLabel control in HeaderList)
            {
                if (control.Visibility == Visibility.Visible)
                { 
                    count++; 
                }
            }

            if (FilterReportVisibility == Visibility.Visible) 
            {
                count++;
            }

            if (count >= 2)
                FilterClear.Visibility = Visibility.Visible;
            else
                FilterClear.Visibility = Visibility.Collapsed;

            if (count > 0)
                this.Visibility = Visibility.Visible;
            else
                this.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// 添加字段搜索条件
        /// </summary>
        /// <param name="header"></param>
        /// <param name="value"></param>
        public void AddFilterColumn(string header, string value)
        {

        }
        #endregion
        #region 事件
        private void FilterTemplate_ConditionCloseEvent(object sender, RoutedEventArgs e)
        {
            if (this.FilterTemplateCloseEvent != null)
            {
                this.FilterTemplateCloseEvent(sender, e);
            }
        }

        private void FilterHeader_ConditionCloseEvent(object sender, RoutedEventArgs e)
        {
            // Uses the event's original source rather than sender to reach the label that was
            // closed. It passes that label's Tag outward and then collapses the label.
            FilterLabel control = e.OriginalSource as FilterLabel;
            if (this.FilterHeaderCloseEvent != null)
            {
                this.FilterHeaderCloseEvent(control.Tag, e);
            }

            (e.OriginalSource as FilterLabel).Visibility = Visibility.Collapsed;
        }

        private void FilterText_ConditionCloseEvent(object sender, RoutedEventArgs e)
        {
            if (this.FilterTextCloseEvent != null)
            {
                this.FilterTextCloseEvent(sender, e);
            }
        }

        private void Collapsed_Click(object sender, RoutedEventArgs e)
        {
            // Hides the whole control only when no header label and none of the three fixed labels
            // is visible; the clear button is left unchanged.
            bool ishide = true;
            foreach (FilterLabel control in HeaderList)
            {
                if (control.Visibility == Visibility.Visible)
                {
                    ishide = false;
                    break;
                }
            }
            if (ishide && this.FilterTemplate.Visibility == Visibility.Collapsed &&
                this.FilterText.Visibility == Visibility.Collapsed &&
                this.FilterReport.Visibility == Visibility.Collapsed)
            {
                this.Visibility = Visibility.Collapsed;
            }
        }

        private void FilterReport_ConditionCloseEvent(object sender, RoutedEventArgs e)
        {
            if (this.FilterReportCloseEvent != null)
            {
                this.FilterReportCloseEvent(sender, e);
            }
        }

        private void FilterClear_Click(object sender, RoutedEventArgs e)
        {
            if (this.FilterClearEvent != null)
            {
                this.FilterClearEvent(sender, e);
            }
        }
        #endregion
        #region 私有方法
        /// <summary>
        /// Looks for the header label whose Tag string equals tag. If none matches, the last
        /// untagged label seen is tagged and returned, so a lookup doubles as allocation; null
        /// comes back when no label is untagged. Example: with tags A, null, B, null, asking for C
        /// tags and returns the fourth label, while asking for B returns the third.
        /// </summary>
        private FilterLabel GetHeaderLabel(string tag)
        {
            FilterLabel emptylabel = null;
            FilterLabel targetlabel = null;

            foreach (FilterLabel control in HeaderList)
            {
                string result = "";
                if (control.Tag != null)
                {
                    result = control.Tag.ToString();
                }
                else
                {
                    emptylabel = control;
                }
                if (result == tag)
                {
                    targetlabel = control;
                    break;
                }
            }
            if (targetlabel == null)
            {
                if (emptylabel != null)
                {
                    emptylabel.Tag = tag;
                    return emptylabel;
                }
                return null;
            }
            else
            {
                return targetlabel;
            }
        }
        #endregion
    }
}
