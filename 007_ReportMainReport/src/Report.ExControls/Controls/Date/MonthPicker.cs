/*
 * Shows a selected start–end date range as text on a toggle button and keeps it in step with a
 * MonthCalendar taken from the template. The picker holds the range and the StartDate/EndDate
 * bounds, and pushes them into the calendar when they change and each time the toggle becomes
 * checked. When the user picks a month in the calendar, its range is copied back with the end
 * normalized by GetMonth, the toggle is unchecked and SelectedDateChanged is raised. The callbacks
 * touch the template parts only after OnApplyTemplate has looked them up; bounds set earlier are
 * handed over there.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Report.ExControls.Controls.Date
{
    /// <summary>
    /// As in MonthCalendar, the selection defaults are evaluated once, at type initialization.
    /// SelectedEndDate's default is GetMonth(DateTime.Now), so it is capped the way GetMonth
    /// describes.
    /// </summary>
    public class MonthPicker : Control
    {
        /// <summary>
        /// 选择开始日期
        /// </summary>
        public static readonly DependencyProperty SelectedStartDateProperty =
            DependencyProperty.Register(
                "SelectedStartDate",
                typeof(DateTime),
                typeof(MonthPicker),
                new PropertyMetadata(new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1), SelectedStartDateChanged));

        /// <summary>
        /// 选择结束日期
        /// </summary>
        public static readonly DependencyProperty SelectedEndDateProperty =
            DependencyProperty.Register(
                "SelectedEndDate",
                typeof(DateTime),
                typeof(MonthPicker),
                new PropertyMetadata(GetMonth(DateTime.Now), SelectedEndDateChanged));

        /// <summary>
        /// 开始日期
        /// </summary>
        public static readonly DependencyProperty StartDateProperty =
            DependencyProperty.Register(
                "StartDate",
                typeof(Nullable<DateTime>),
                typeof(MonthPicker),
                new PropertyMetadata(null, OnStartDatePropertyChangedCallback));

        /// <summary>
        /// 结束日期
        /// </summary>
        public static readonly DependencyProperty EndDateProperty =
            DependencyProperty.Register(
                "EndDate",
                typeof(Nullable<DateTime>),
                typeof(MonthPicker),
                new PropertyMetadata(null, OnEndDatePropertyChangedCallback));

        /// <summary>
        ///  弹出框钙元素名称
        /// </summary>
        private const string ElementMonthCalendar = "PART_Monthcalendar";

        /// <summary>
        /// 直接显示元素名称
        /// </summary>
        private const string ElementToggleButton = "PART_Content_ToggleButton";

        /// <summary>
        /// 日期选择控件
        /// </summary>
        private MonthCalendar _calendar;

        /// <summary>
        /// 触发控件
        /// </summary>
        private global::System.Windows.Controls.Primitives.ToggleButton _content;

        /// <summary>
        /// 开始日期
        /// </summary>
        public DateTime? StartDate
        {
            get { return (DateTime?)this.GetValue(StartDateProperty); }
            set { this.SetValue(StartDateProperty, value); }
        }

        /// <summary>
        /// 结束日期
        /// </summary>
        public DateTime? EndDate
        {
            get { return (DateTime?)this.GetValue(EndDateProperty); }
            set { this.SetValue(EndDateProperty, value); }
        }

        /// <summary>
        /// 选择开始日期改变事件
        /// </summary>
        public event SelectionChangedEventHandler SelectedDateChanged;

        /// <summary>
        /// 选择开始日期
        /// </summary>
        public DateTime SelectedStartDate
        {
            get { return (DateTime)GetValue(SelectedStartDateProperty); }
            set { SetValue(SelectedStartDateProperty, value); }
        }

        /// <summary>
        /// 选择结束日期
        /// </summary>
        public DateTime SelectedEndDate
        {
            get { return (DateTime)GetValue(SelectedEndDateProperty); }
            set
            {
                // Only assignments through this CLR setter are normalized by GetMonth. Bindings,
                // styles and direct SetValue calls write the dependency property without it.
                DateTime month = GetMonth(value);
                SetValue(SelectedEndDateProperty, month);
            }
        }

        /// <summary>
        /// 获取 指定日期所属的 开始日期
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        private static DateTime GetMonth(DateTime date)
        {
            // month is the first day of date's month, keeping date's time of day; adding one month
            // and removing one day gives that month's last day. For example, 2024-02-10 09:30
            // gives 2024-02-29 09:30.
            DateTime month = date.AddDays(1 - date.Day);
            DateTime rtnDate = month.AddMonths(1).AddDays(-1);
            // A month end later than now becomes this time yesterday. At 2024-02-15 10:00, an end
            // of 2024-02-29 becomes 2024-02-14 10:00, while past months keep their last day.
            if (rtnDate > DateTime.Now)
            {
                rtnDate = DateTime.Now.AddDays(-1);
            }
            return rtnDate;
        }

        /// <summary>
        /// 开始选择装日期改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private static void SelectedStartDateChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            // Rewrites the toggle text as start-end in the yyyy年MM月dd日 format and forwards the new
            // start to the calendar. Both parts are null until OnApplyTemplate runs, so before
            // that only the property itself changes.
            MonthPicker target = sender as MonthPicker;

            if (target._content != null)
            {
                target._content.Content = target.SelectedStartDate.ToString("yyyy年MM月dd日") + "-" + target.SelectedEndDate.ToString("yyyy年MM月dd日");
            }
            if (target._calendar != null)
            {
                target._calendar.SelectedStartDate = target.SelectedStartDate;
            }
        }

        /// <summary>
        /// 结束选择日期改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private static void SelectedEndDateChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            // Does the same for the end; the value sent to the calendar has already been
            // normalized if it came through the CLR setter.
            MonthPicker target = sender as MonthPicker;

            if (target._content != null)
            {
                target._content.Content = target.SelectedStartDate.ToString("yyyy年MM月dd日") + "-" + target.SelectedEndDate.ToString("yyyy年MM月dd日");
            }
            if (target._calendar != null)
            {
                target._calendar.SelectedEndDate = target.SelectedEndDate;
            }
        }

        static MonthPicker()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MonthPicker), new FrameworkPropertyMetadata(typeof(MonthPicker)));
        }

        /// <summary>
        /// Builds the visual tree for the <see cref="T:System.Windows.Controls.UserControl" /> when a new template is applied.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Handlers are detached from the previous template's parts before the new ones are
            // looked up.
            if (_calendar != null)
            {
                _calendar.SelectedDateChanged -= _calendar_SelectedDateChanged;
            }

            if (_content != null)
            {
                _content.Checked -= _content_Click;
            }

            _calendar = (MonthCalendar)GetTemplateChild(ElementMonthCalendar);
            _content = (System.Windows.Controls.Primitives.ToggleButton)GetTemplateChild(ElementToggleButton);

            if (_calendar != null)
            {
                _calendar.SelectedDateChanged += _calendar_SelectedDateChanged;
                // Hands the current bounds to the new calendar; later changes arrive through the
                // StartDate/EndDate callbacks.
                _calendar.StartDate = StartDate;
                _calendar.EndDate = EndDate;
            }

            if (_content != null)
            {
                // When the template is applied, the picker adopts the calendar's selection instead
                // of pushing its own. The end is set first and passes through GetMonth. Each
                // assignment fires the change callbacks, which write the values back into the
                // calendar when they differ.
                SelectedEndDate = _calendar.SelectedEndDate;
                SelectedStartDate = _calendar.SelectedStartDate;
                _content.Content = this.SelectedStartDate.ToString("yyyy年MM月dd日") + "-" + this.SelectedEndDate.ToString("yyyy年MM月dd日");
                _content.Checked += _content_Checked;
            }
        }

        /// <summary>
        /// Runs each time the toggle turns checked. It pushes the bounds and the selection into the
        /// calendar, then ReLoadView returns the browsed year to the selected start's year and
        /// recomputes the enabled buttons, because the calendar does not react to these properties
        /// on its own.
        /// </summary>
        private void _content_Checked(object sender, RoutedEventArgs e)
        {
            if (_calendar != null)
            {
                _calendar.StartDate = StartDate;
                _calendar.EndDate = EndDate;
                _calendar.SelectedStartDate = SelectedStartDate;
                _calendar.SelectedEndDate = SelectedEndDate;
                _calendar.ReLoadView();
            }
        }

        private void _content_Click(object sender, RoutedEventArgs e)
        {
        }

        private void _calendar_SelectedDateChanged(object sender, RoutedEventArgs e)
        {
            // The end goes through the setter and so through GetMonth. Picking February 2024 at
            // 2024-02-15 10:00 gives an end of 2024-02-14 10:00, and the callback sends that
            // capped value back to the calendar.
            SelectedEndDate = _calendar.SelectedEndDate;
            SelectedStartDate = _calendar.SelectedStartDate;
            _content.Content = this.SelectedStartDate.ToString("yyyy年MM月dd日") + "-" + this.SelectedEndDate.ToString("yyyy年MM月dd日");
            // Unchecking the toggle ends the pick; the next check runs _content_Checked again.
            _content.IsChecked = false;

            if (SelectedDateChanged != null)
            {
                // Both selection lists are empty, so handlers must read SelectedStartDate and
                // SelectedEndDate, which are already updated. The routed event identity comes from
                // the calendar's click.
                SelectedDateChanged(this, new SelectionChangedEventArgs(e.RoutedEvent, new List<MDate>(), new List<MDate>()));
            }
        }

        private static void OnStartDatePropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as MonthPicker;
            if (control._calendar != null)
            {
                // Forwarded only once a calendar exists. The calendar's buttons pick up the new
                // bound at its next refresh, at the latest when the toggle is next checked.
                control._calendar.StartDate = control.StartDate;
            }
        }

        private static void OnEndDatePropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as MonthPicker;
            if (control._calendar != null)
            {
                // The upper bound is forwarded the same way and takes effect in the calendar under
                // the same conditions.
                control._calendar.EndDate = control.EndDate;
            }
        }
    }

}
