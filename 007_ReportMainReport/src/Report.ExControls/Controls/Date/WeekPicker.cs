/*
 * Wraps a WeekCalendar behind a toggle button whose text shows the selected week as a start-end
 * range. The change callbacks mirror the four dependency properties into the calendar. Checking
 * the button pushes the limits and selection into the calendar again and reloads it. When the
 * calendar reports a chosen week, the picker copies both dates back, refreshes the text, unchecks
 * the toggle and raises its own SelectedDateChanged. The defaults run from the Monday of
 * yesterday's week to no later than yesterday.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Report.ExControls.Controls.Date
{
    public class WeekPicker : Control
    {

        /// <summary>
        /// The DependencyProperty for the SelectedStartDate property.
        /// </summary>
        public static readonly DependencyProperty SelectedStartDateProperty = DependencyProperty.Register(
                "SelectedStartDate", typeof(DateTime), typeof(WeekPicker), new PropertyMetadata(GetMonday(DateTime.Now.AddDays(-1)), SelectedStartDateChanged));
        
        /// <summary>
        /// The DependencyProperty for the SelectedEndDate property.
        /// </summary>
        public static readonly DependencyProperty SelectedEndDateProperty = DependencyProperty.Register(
                "SelectedEndDate", typeof(DateTime), typeof(WeekPicker), new PropertyMetadata(GetSunday(DateTime.Now), SelectedEndDateChanged));

        /// <summary>
        /// The DependencyProperty for the StartDate property.
        /// </summary>
        public static readonly DependencyProperty StartDateProperty = DependencyProperty.Register(
                "StartDate", typeof(DateTime?), typeof(WeekPicker), new PropertyMetadata(null, new PropertyChangedCallback(OnStartDateChanged)));

        /// <summary>
        /// The DependencyProperty for the EndDate property.
        /// </summary>
        public static readonly DependencyProperty EndDateProperty = DependencyProperty.Register(
                "EndDate", typeof(DateTime?), typeof(WeekPicker), new PropertyMetadata(null, new PropertyChangedCallback(OnEndDateChanged)));


        /// <summary>
        /// Get or set the SelectedStartDate property.
        /// </summary>
        [Category("自定义")]
        public DateTime SelectedStartDate
        {
            // Setting this runs SelectedStartDateChanged, which rewrites the button text and
            // passes the value to the calendar once those parts exist.
            set { SetValue(SelectedStartDateProperty, value); }
            get { return (DateTime)GetValue(SelectedStartDateProperty); }
        }

        /// <summary>
        /// Get or set the SelectedEndDate property.
        /// </summary>
        [Category("自定义")]
        public DateTime SelectedEndDate
        {
            set { SetValue(SelectedEndDateProperty, value); }
            get { return (DateTime)GetValue(SelectedEndDateProperty); }
        }

        /// <summary>
        /// Get or set the StartDate property.
        /// </summary>
        [Category("自定义")]
        public DateTime? StartDate
        {
            // OnStartDateChanged forwards this to the calendar, where it limits the selectable
            // days; null means no lower limit.
            set { SetValue(StartDateProperty, value); }
            get { return (DateTime?)GetValue(StartDateProperty); }
        }

        /// <summary>
        /// Get or set the EndDate property.
        /// </summary>
        [Category("自定义")]
        public DateTime? EndDate
        {
            set { SetValue(EndDateProperty, value); }
            get { return (DateTime?)GetValue(EndDateProperty); }
        }

        #region - C# 事件 -

        /// <summary>
        /// 选中周发生改变
        /// </summary>
        public event SelectionChangedEventHandler SelectedDateChanged;

        #endregion
        
        private static void SelectedStartDateChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            // The callbacks are registered for WeekPicker only, so the cast yields this control.
            // Parts stay null until the template is applied, which is why each one is checked.
            var control = (sender as WeekPicker);
            if (control._calButton != null)
            {
                // When a week is copied in from the calendar, this runs while the end date is
                // still the old one; the end callback and Calendar_SelectedDateChanged rewrite the
                // text afterwards.
                control._calButton.Content = control.SelectedStartDate.ToString("yyyy年MM月dd日") + "-" + control.SelectedEndDate.ToString("yyyy年MM月dd日");
            }
            if (control._calendar != null)
            {
                // The calendar does not redraw from this alone; _calButton_Checked calls
                // ReLoadView when the toggle is checked.
                control._calendar.SelectedStartDate = control.SelectedStartDate;
 
            }
        }

        private static void SelectedEndDateChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            var control = (sender as WeekPicker);
            if(control._calButton!=null)
            {
                control._calButton.Content = control.SelectedStartDate.ToString("yyyy年MM月dd日") + "-" + control.SelectedEndDate.ToString("yyyy年MM月dd日");
            }
            if (control._calendar != null)
            {
                control._calendar.SelectedEndDate = control.SelectedEndDate;
            }
        }
        private static void OnStartDateChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            var control = (sender as WeekPicker);
            if (control._calendar != null)
            {
                control._calendar.StartDate = control.StartDate;
            }
        }
        private static void OnEndDateChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            var control = (sender as WeekPicker);
            if (control._calendar != null)
            {
                control._calendar.EndDate = control.EndDate;
            }
        }
        #region - Private Constant Fields -


        private const string ElementCalendar = "PART_Calendar";
        private const string ElementToggleButton = "PART_Button_Calendar";

        #endregion

        #region - Private Member Fields -

        private WeekCalendar _calendar;
        private ToggleButton _calButton;
 
        #endregion


        static WeekPicker()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(WeekPicker), new FrameworkPropertyMetadata(typeof(WeekPicker)));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
 
            // PART_Calendar must be present, because its event is hooked before any null check.
            // The toggle button part is checked before use here.
            _calendar = (WeekCalendar)GetTemplateChild(ElementCalendar);
            _calendar.SelectedDateChanged += Calendar_SelectedDateChanged;
            _calButton = (ToggleButton)GetTemplateChild(ElementToggleButton);
            if (_calButton != null)
            {
                _calButton.Content = SelectedStartDate.ToString("yyyy年MM月dd日") + "-" + SelectedEndDate.ToString("yyyy年MM月dd日");
                _calButton.Checked += _calButton_Checked;
            }
            if (_calendar != null)
            {
                // Passes the current limits to the calendar, which reads them whenever it rebuilds
                // its rows.
                _calendar.StartDate = StartDate;
                _calendar.EndDate = EndDate;
            }
        }

        /// <summary>
        /// 选择周弹出的时候刷新，重新显示选中
        /// </summary>
        void _calButton_Checked(object sender, RoutedEventArgs e)
        {
            // The limits and selected dates are written before ReLoadView, because ReLoadView
            // takes the displayed month from SelectedStartDate and reads the limits while it
            // builds rows. Each check of the toggle therefore shows the month of the current
            // selection.
            if (_calendar != null)
            {
                _calendar.StartDate = StartDate;
                _calendar.EndDate = EndDate;

                _calendar.SelectedStartDate = SelectedStartDate;
                _calendar.SelectedEndDate = SelectedEndDate;
                _calendar.ReLoadView();
            }
        }

        private void Calendar_SelectedDateChanged(object sender, RoutedEventArgs e)
        {
            // Each assignment runs its change callback, which writes the same value back into the
            // calendar and updates the button text.
            SelectedStartDate = _calendar.SelectedStartDate;
            SelectedEndDate = _calendar.SelectedEndDate;
            // Assumes the toggle button part exists. Unchecking it collapses the calendar.
            _calButton.Content = SelectedStartDate.ToString("yyyy年MM月dd日") + "-" + SelectedEndDate.ToString("yyyy年MM月dd日");//刷新显示值
            //收起日历
            _calButton.IsChecked = false;
            //触发事件
            if (SelectedDateChanged != null)
            {
                // The added and removed lists are always empty, so handlers read SelectedStartDate
                // and SelectedEndDate instead.
                SelectedDateChanged(this, new SelectionChangedEventArgs(e.RoutedEvent, new System.Collections.Generic.List<MDate>(), new System.Collections.Generic.List<MDate>()));
            }
        }
        #region - Private Methods -

        /// <summary>
        /// 得到本周周一的时间
        /// </summary>
        private static DateTime GetMonday(DateTime date)
        {
            // The default passes yesterday, so on a Monday the default start is the previous
            // week's Monday.
            return date.AddDays(-(DayOfWeekIndex(date.DayOfWeek) - 1));
        }
        /// <summary>
        /// 得到本周周日的时间
        /// </summary>
        private static DateTime GetSunday(DateTime date)
        {
            // Unlike the calendar's version, this caps the result at yesterday at the current time
            // of day. On a Wednesday the week's Sunday lies in the future, so the default end
            // becomes Tuesday.
            date= date.AddDays(7 - DayOfWeekIndex(date.DayOfWeek));
            if(date>DateTime.Now)
            {
                date = DateTime.Now.AddDays(-1);//昨天
            }
            return date;
        }

        /// <summary>
        /// 返回当前日期是礼拜几,将周日设置为7
        /// </summary>
        private static int DayOfWeekIndex(DayOfWeek arg)
        {
            // Maps Monday to 1 and Sunday to 7, so Monday-based week arithmetic needs no special
            // case for Sunday.
            int week = 0;
            switch (arg)
            {
                case DayOfWeek.Sunday:
                    week = 7;
                    break;
                case DayOfWeek.Monday:
                    week = 1;
                    break;
                case DayOfWeek.Tuesday:
                    week = 2;
                    break;
                case DayOfWeek.Wednesday:
                    week = 3;
                    break;
                case DayOfWeek.Thursday:
                    week = 4;
                    break;
                case DayOfWeek.Friday:
                    week = 5;
                    break;
                case DayOfWeek.Saturday:
                    week = 6;
                    break;
            }
            return week;
        }
        #endregion
    }
}
