/*
 * Shows a month as six rows of seven days, Monday to Sunday, and lets the user pick a whole week
 * by selecting a row. OnApplyTemplate looks up the named template parts, fills the weekday header
 * and the day rows, and marks the row that holds SelectedStartDate. The year and month buttons
 * move a private display date and rebuild the rows. StartDate and EndDate disable out-of-range
 * days, rows and navigation buttons. Selecting a row writes the clamped week into
 * SelectedStartDate and SelectedEndDate and then raises SelectedDateChanged.
 */
using Report.ExControls.AttachedProperty;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;


namespace Report.ExControls.Controls.Date
{
    /// <summary>
    /// 周控件
    /// </summary>
    public class WeekCalendar : Control
    {
        #region - Private Constant Fields -

        /// <summary>
        /// Control element named "PART_Next_Month_Button".
        /// </summary>
        private const string ElementNextMonthButton = "PART_Next_Month_Button";

        /// <summary>
        /// Control element named "PART_Next_Year_Button".
        /// </summary>
        private const string ElementNextYearButton = "PART_Next_Year_Button";

        /// <summary>
        /// Control element named "PART_Pre_Month_Button".
        /// </summary>
        private const string ElementPreMonthButton = "PART_Pre_Month_Button";

        /// <summary>
        /// Control element named "PART_Pre_Year_Button".
        /// </summary>
        private const string ElementPreYearButton = "PART_Pre_Year_Button";

        /// <summary>
        /// Control element named "PART_Day_ListView".
        /// </summary>
        private const string ElementDayListView = "PART_Day_ListView";

        /// <summary>
        /// Control element named "PART_Week_ListView".
        /// </summary>
        private const string ElementWeekListView = "PART_Week_ListView";

        /// <summary>
        /// Control element named "PART_Title_Label".
        /// </summary>
        private const string ElementTitleLabel = "PART_Title_Label";
        #endregion

        #region - Private Member Fields -

        /// <summary>
        /// 上一年按钮
        /// </summary>
        private Button _preYear;
        /// <summary>
        /// 上一月按钮
        /// </summary>
        private Button _preMonth;
        /// <summary>
        /// 下一年按钮
        /// </summary>
        private Button _nextYear;
        /// <summary>
        /// 下一月按钮
        /// </summary>
        private Button _nextMonth;
        /// <summary>
        /// 周 控件 - 显示 一二三四五六日
        /// </summary>
        private ListView _weekView;
        /// <summary>
        /// 日 控件 - 显示天数
        /// </summary>
        private ListView _dayView;
        /// <summary>
        /// 标题
        /// </summary>
        private Label _title;
        /// <summary>
        /// 当前选中日期
        /// </summary>
        private DateTime _currentDate;

        #endregion

        #region - Public Dependency Properties -

        /// <summary>
        /// The DependencyProperty for the SelectedStartDate property.选中的开始时间
        /// </summary>
        public static readonly DependencyProperty SelectedStartDateProperty = DependencyProperty.Register("SelectedStartDate", typeof(DateTime), typeof(WeekCalendar), new PropertyMetadata(GetMonday(DateTime.Now)));

        /// <summary>
        /// The DependencyProperty for the SelectedEndDate property.选中的结束时间
        /// </summary>
        public static readonly DependencyProperty SelectedEndDateProperty = DependencyProperty.Register("SelectedEndDate", typeof(DateTime), typeof(WeekCalendar), new PropertyMetadata(GetSunday(DateTime.Now)));

        /// <summary>
        /// The DependencyProperty for the StartDate property.最小时间
        /// </summary>
        public static readonly DependencyProperty StartDateProperty = DependencyProperty.Register("StartDate", typeof(DateTime?), typeof(WeekCalendar), new PropertyMetadata(null));

        /// <summary>
        /// The DependencyProperty for the EndDate property.最大时间
        /// </summary>
        public static readonly DependencyProperty EndDateProperty = DependencyProperty.Register("EndDate", typeof(DateTime?), typeof(WeekCalendar), new PropertyMetadata(null));
        #endregion

        #region - Public CLR Properties -

        /// <summary>
        /// Get or set the SelectedStartDate property.选中的开始时间
        /// </summary>
        [Category("自定义")]
        public DateTime SelectedStartDate
        {
            // The rows follow this value only in OnApplyTemplate or ReLoadView, not on every set.
            // Its default is the Monday of the week in which the type's static fields were
            // initialized, and it is computed once for the life of the process.
            set { SetValue(SelectedStartDateProperty, value); }
            get { return (DateTime)GetValue(SelectedStartDateProperty); }
        }

        /// <summary>
        /// Get or set the SelectedEndDate property.选中的结束时间
        /// </summary>
        [Category("自定义")]
        public DateTime SelectedEndDate
        {
            // Written by the row-selection handler, normally as the Sunday of the chosen week, or
            // as EndDate when the row runs past it; the control itself never reads it for display.
            set { SetValue(SelectedEndDateProperty, value); }
            get { return (DateTime)GetValue(SelectedEndDateProperty); }
        }

        /// <summary>
        /// Get or set the StartDate property.最小时间
        /// </summary>
        [Category("自定义")]
        public DateTime? StartDate
        {
            // Null means no lower limit. When set, days before its date are disabled, selections
            // are clamped to it, and the previous-year and previous-month buttons are limited by
            // it. It is read when rows are built, so a change shows only after the next rebuild.
            set { SetValue(StartDateProperty, value); }
            get { return (DateTime?)GetValue(StartDateProperty); }
        }

        /// <summary>
        /// Get or set the EndDate property.最大时间
        /// </summary>
        [Category("自定义")]
        public DateTime? EndDate
        {
            // Null means no upper limit. Days after its date are disabled, and a selected week
            // that runs past it ends on this value instead of on Sunday.
            set { SetValue(EndDateProperty, value); }
            get { return (DateTime?)GetValue(EndDateProperty); }
        }
        #endregion

        #region - Public Events -

        /// <summary>
        /// 选中的时间发生了改变.
        /// </summary>
        public event RoutedEventHandler SelectedDateChanged;

        #endregion

        static WeekCalendar()
        {
            // Points the default style key at this type so WPF looks up its theme style, and with
            // it the template that supplies the named parts.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(WeekCalendar), new FrameworkPropertyMetadata(typeof(WeekCalendar)));
        }

        /// <summary>
        /// 当打开这个模版的时候被调用.主要用来初始化控件实例
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            #region 清空事件绑定和原控件对象

            // Detaches handlers from the parts of any previously applied template, including the
            // day list's SelectionChanged, so a template swap leaves no old button or list still
            // driving this control.
            if (_preYear != null)
            {
                _preYear.Click -= _preYear_Click;
            }
            if (_preMonth != null)
            {
                _preMonth.Click -= _preMonth_Click;
            }
            if (_nextYear != null)
            {
                _nextYear.Click -= _nextYear_Click;
            }
            if (_nextMonth != null)
            {
                _nextMonth.Click -= _nextMonth_Click;
            }

            if (_weekView != null)
            {
                _weekView.ItemsSource = null;
            }
            if (_dayView != null)
            {
                _dayView.ItemsSource = null;
                _dayView.SelectionChanged -= _dayView_SelectionChanged;
            }

            #endregion

            // Each part must exist with the expected type: the direct casts throw on a wrong type,
            // and the handler hookups below dereference every part without a null check.
            _preMonth = (Button)GetTemplateChild(ElementPreMonthButton);
            _preYear = (Button)GetTemplateChild(ElementPreYearButton);
            _nextMonth = (Button)GetTemplateChild(ElementNextMonthButton);
            _nextYear = (Button)GetTemplateChild(ElementNextYearButton);
            _weekView = (ListView)GetTemplateChild(ElementWeekListView);
            _dayView = (ListView)GetTemplateChild(ElementDayListView);
            _title = (Label)GetTemplateChild(ElementTitleLabel);
            _preMonth.Click += _preMonth_Click;
            _preYear.Click += _preYear_Click;
            _nextMonth.Click += _nextMonth_Click;
            _nextYear.Click += _nextYear_Click;

            // The day rows must be in place before SetSelectedItem walks _dayView.ItemsSource, and
            // _currentDate must be set before RefreshDisableButton compares it with the limits.
            _weekView.ItemsSource = GetWeekViewSource();
            _dayView.ItemsSource = GetDayViewSource(SelectedStartDate);
            _dayView.SelectionChanged += _dayView_SelectionChanged;

            _title.Content = SelectedStartDate.ToString("yyyy年MM月");
            _currentDate = SelectedStartDate;
            SetSelectedItem(_currentDate);

            RefreshDisableButton();
        }

        #region - Private Methods -

        /// <summary>
        /// 获取上一个周日的时间
        /// </summary>
        private DateTime GetLastSunday(DateTime date)
        {
            // Counts Sunday as 7, so the result is always strictly earlier: a Wednesday (3) steps
            // back 3 days to the preceding Sunday, and a Sunday steps back a full 7 days.
            int week_day = (int)date.DayOfWeek;
            if (week_day == 0)
            {
                week_day = 7;
            }
            return date.AddDays(-week_day);
        }

        /// <summary>
        /// 刷新日历
        /// </summary>
        public void ReLoadView()
        {
            // Resets the displayed month to the one that holds SelectedStartDate. The null checks
            // let this run before a template is applied, when it only updates _currentDate.
            _currentDate = SelectedStartDate;
            if (_title != null)
            {
                _title.Content = _currentDate.ToString("yyyy年MM月");
            }
            if (_weekView != null)
            {
                _weekView.ItemsSource = GetWeekViewSource();
            }
            if (_dayView != null)
            {
                _dayView.ItemsSource = GetDayViewSource(_currentDate);
                SetSelectedItem(_currentDate);
            }
        }

        /// <summary>
        /// The row last marked by SetSelectedItem.
        /// </summary>
        MWeekCollection _initSelectedMDate;

        private void SetSelectedItem(DateTime date)
        {
            // The 42 cells are distinct consecutive days, so at most one row can match. The break
            // leaves only the inner loop; the outer loop still visits the remaining rows but marks
            // no other.
            foreach (MWeekCollection collection in _dayView.ItemsSource)
            {
                bool breakWith = false;
                foreach (var item in collection.Collection)
                {
                    // Compares date parts only, so the time of day carried by SelectedStartDate
                    // does not prevent a match.
                    if (item.Value.Date == date.Date)
                    {
                        _initSelectedMDate = collection;
                        collection.IsSelected = true;
                        breakWith = true;
                        break;
                    }
                    if (breakWith)
                    {
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// 当天数选中的改变，需要返回第一个元素
        /// </summary>
        private void _dayView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Ignores events in which the selection was cleared rather than set to a row.
            if (_dayView.SelectedItem == null)
            {
                return;
            }
            // Each row lists Monday first and Sunday last, so these are the bounds of the chosen
            // week, including any days from the neighbouring months.
            DateTime startDate = (_dayView.SelectedItem as MWeekCollection).Collection.First().Value;
            DateTime endDate = (_dayView.SelectedItem as MWeekCollection).Collection.Last().Value;
            // Clamps the start to the lower limit. For example, if the row runs Monday to Sunday
            // and StartDate falls on its Wednesday, the start becomes StartDate itself, with its
            // time of day, and the end below becomes that week's Sunday.
            if (StartDate != null)
            {
                if (startDate.Date < StartDate.Value.Date)
                {
                    SelectedStartDate = (DateTime)StartDate;
                }
                else
                {
                    SelectedStartDate = startDate;
                }
            }
            else
            {
                SelectedStartDate = startDate;
            }
            // The end is EndDate only when the row's Sunday is past it. Otherwise it is recomputed
            // from the possibly clamped start, which lands on the same row's Sunday.
            if (EndDate != null)
            {
                if (endDate.Date > EndDate.Value.Date)
                {
                    SelectedEndDate = (DateTime)EndDate;
                }
                else
                {
                    SelectedEndDate = GetSunday(SelectedStartDate);
                }
            }
            else
            {
                SelectedEndDate = GetSunday(SelectedStartDate);
            }

            // Raised only after both selected dates are written, so handlers see a consistent
            // pair.
            if (SelectedDateChanged != null)
            {
                SelectedDateChanged(this, new RoutedEventArgs());
            }
        }

        /// <summary>
        /// 获取周的内容
        /// </summary>
        private System.Collections.IEnumerable GetWeekViewSource()
        {
            System.Collections.Generic.List<MWeek> weeklist = new System.Collections.Generic.List<MWeek>();
            // The week start is fixed to Monday, so only the Monday case below runs. The header
            // then reads Monday to Sunday, which matches the day rows built by GetDayViewSource.
            DayOfWeek dayofweek = DayOfWeek.Monday;//从星期一开始
            switch (dayofweek)
            {
                case DayOfWeek.Sunday:
                    weeklist.Add(new MWeek() { Text = "日", Value = DayOfWeek.Sunday });
                    weeklist.Add(new MWeek() { Text = "一", Value = DayOfWeek.Monday });
                    weeklist.Add(new MWeek() { Text = "二", Value = DayOfWeek.Tuesday });
                    weeklist.Add(new MWeek() { Text = "三", Value = DayOfWeek.Wednesday });
                    weeklist.Add(new MWeek() { Text = "四", Value = DayOfWeek.Thursday });
                    weeklist.Add(new MWeek() { Text = "五", Value = DayOfWeek.Friday });
                    weeklist.Add(new MWeek() { Text = "六", Value = DayOfWeek.Saturday });
                    break;
                case DayOfWeek.Monday:
                    weeklist.Add(new MWeek() { Text = "一", Value = DayOfWeek.Monday });
                    weeklist.Add(new MWeek() { Text = "二", Value = DayOfWeek.Tuesday });
                    weeklist.Add(new MWeek() { Text = "三", Value = DayOfWeek.Wednesday });
                    weeklist.Add(new MWeek() { Text = "四", Value = DayOfWeek.Thursday });
                    weeklist.Add(new MWeek() { Text = "五", Value = DayOfWeek.Friday });
                    weeklist.Add(new MWeek() { Text = "六", Value = DayOfWeek.Saturday });
                    weeklist.Add(new MWeek() { Text = "日", Value = DayOfWeek.Sunday });
                    break;
                case DayOfWeek.Tuesday:
                    weeklist.Add(new MWeek() { Text = "二", Value = DayOfWeek.Tuesday });
                    weeklist.Add(new MWeek() { Text = "三", Value = DayOfWeek.Wednesday });
                    weeklist.Add(new MWeek() { Text = "四", Value = DayOfWeek.Thursday });
                    weeklist.Add(new MWeek() { Text = "五", Value = DayOfWeek.Friday });
                    weeklist.Add(new MWeek() { Text = "六", Value = DayOfWeek.Saturday });
                    weeklist.Add(new MWeek() { Text = "日", Value = DayOfWeek.Sunday });
                    weeklist.Add(new MWeek() { Text = "一", Value = DayOfWeek.Monday });
                    break;
                case DayOfWeek.Wednesday:
                    weeklist.Add(new MWeek() { Text = "三", Value = DayOfWeek.Wednesday });
                    weeklist.Add(new MWeek() { Text = "四", Value = DayOfWeek.Thursday });
                    weeklist.Add(new MWeek() { Text = "五", Value = DayOfWeek.Friday });
                    weeklist.Add(new MWeek() { Text = "六", Value = DayOfWeek.Saturday });
                    weeklist.Add(new MWeek() { Text = "日", Value = DayOfWeek.Sunday });
                    weeklist.Add(new MWeek() { Text = "一", Value = DayOfWeek.Monday });
                    weeklist.Add(new MWeek() { Text = "二", Value = DayOfWeek.Tuesday });
                    break;
                case DayOfWeek.Thursday:
                    weeklist.Add(new MWeek() { Text = "四", Value = DayOfWeek.Thursday });
                    weeklist.Add(new MWeek() { Text = "五", Value = DayOfWeek.Friday });
                    weeklist.Add(new MWeek() { Text = "六", Value = DayOfWeek.Saturday });
                    weeklist.Add(new MWeek() { Text = "日", Value = DayOfWeek.Sunday });
                    weeklist.Add(new MWeek() { Text = "一", Value = DayOfWeek.Monday });
                    weeklist.Add(new MWeek() { Text = "二", Value = DayOfWeek.Tuesday });
                    weeklist.Add(new MWeek() { Text = "三", Value = DayOfWeek.Wednesday });
                    break;
                case DayOfWeek.Friday:
                    weeklist.Add(new MWeek() { Text = "五", Value = DayOfWeek.Friday });
                    weeklist.Add(new MWeek() { Text = "六", Value = DayOfWeek.Saturday });
                    weeklist.Add(new MWeek() { Text = "日", Value = DayOfWeek.Sunday });
                    weeklist.Add(new MWeek() { Text = "一", Value = DayOfWeek.Monday });
                    weeklist.Add(new MWeek() { Text = "二", Value = DayOfWeek.Tuesday });
                    weeklist.Add(new MWeek() { Text = "三", Value = DayOfWeek.Wednesday });
                    weeklist.Add(new MWeek() { Text = "四", Value = DayOfWeek.Thursday });
                    break;
                case DayOfWeek.Saturday:
                    weeklist.Add(new MWeek() { Text = "六", Value = DayOfWeek.Saturday });
                    weeklist.Add(new MWeek() { Text = "日", Value = DayOfWeek.Sunday });
                    weeklist.Add(new MWeek() { Text = "一", Value = DayOfWeek.Monday });
                    weeklist.Add(new MWeek() { Text = "二", Value = DayOfWeek.Tuesday });
                    weeklist.Add(new MWeek() { Text = "三", Value = DayOfWeek.Wednesday });
                    weeklist.Add(new MWeek() { Text = "四", Value = DayOfWeek.Thursday });
                    weeklist.Add(new MWeek() { Text = "五", Value = DayOfWeek.Friday });
                    break;
            }

            // The order of these seven items sets the order of the header columns.
            return weeklist;
        }
        /// <summary>
        /// 获取日的内容
        /// </summary>
        private System.Collections.IEnumerable GetDayViewSource(DateTime SelectedDate)
        {
            // Builds a flat list of 42 consecutive days starting on a Monday, then cuts it into
            // six week rows of seven.
            System.Collections.Generic.List<MDate> datelist = new System.Collections.Generic.List<MDate>();
            #region 特定算法获取42个


            DateTime firstDayCurMonth = FirstDayOfMonth(SelectedDate);
            DateTime lastDayCurMonth = LastDayOfMonth(SelectedDate);
            // Prepends days from the previous month back to the Monday before the 1st. A month
            // that starts on a Wednesday gets its Tuesday and then its Monday, each inserted at
            // index 0 so they stay in date order.
            if (firstDayCurMonth.DayOfWeek != DayOfWeek.Monday)
            {
                DateTime dateLast = firstDayCurMonth.AddDays(-1);
                MDate datediv = new MDate()
                {
                    Text = dateLast.Day.ToString(),
                    Value = dateLast,
                    OtherMonth = true
                };
                datelist.Insert(0, datediv);
                while (dateLast.DayOfWeek != DayOfWeek.Monday)
                {
                    dateLast = dateLast.AddDays(-1);
                    datediv = new MDate()
                    {
                        Text = dateLast.Day.ToString(),
                        Value = dateLast,
                        OtherMonth = true
                    };
                    datelist.Insert(0, datediv);
                }
            }
            // Only in-month days get IsToday, and today is matched by date alone, so the time of
            // day is ignored.
            datelist.Add(new MDate() { Text = firstDayCurMonth.Day.ToString(), Value = firstDayCurMonth, IsToday = firstDayCurMonth.Date == DateTime.Now.Date });
            // Walks forward one day at a time. The exact != test ends because the first and last
            // days both come from SelectedDate through AddDays and AddMonths and so share its time
            // of day.
            DateTime timeTemp = firstDayCurMonth;//计算完变化每一个时间
            while (timeTemp != lastDayCurMonth)
            {
                timeTemp = timeTemp.AddDays(1);
                if (timeTemp.Date == DateTime.Now.Date)
                {
                    datelist.Add(new MDate() { Text = timeTemp.Day.ToString(), Value = timeTemp, OtherMonth = false, IsToday = true });
                }
                else
                {
                    datelist.Add(new MDate() { Text = timeTemp.Day.ToString(), Value = timeTemp, OtherMonth = false });
                }
            }
            // Appends next-month days up to the Sunday that closes the last week. The length is
            // then a multiple of 7 between 28 and 42.
            DayOfWeek lastdayofweek = DayOfWeek.Sunday;
            DateTime lastDate = timeTemp;
            //最后一个元素不是日历本周最后一天
            if (timeTemp.DayOfWeek != lastdayofweek)
            {
                lastDate = lastDate.AddDays(1);
                datelist.Add(new MDate() { Text = lastDate.Day.ToString(), Value = lastDate, OtherMonth = true });
                while (lastDate.DayOfWeek != lastdayofweek)
                {
                    lastDate = lastDate.AddDays(1);
                    datelist.Add(new MDate() { Text = lastDate.Day.ToString(), Value = lastDate, OtherMonth = true });
                }
            }
            //不足需要补齐42个
            while (datelist.Count < 42)
            {
                // Pads whole weeks of next-month days until six weeks are present. Because the
                // count is already a multiple of 7, it stops at exactly 42; a 28-day month that
                // starts on a Monday gets two extra weeks.
                for (int i = 0; i < 7; i++)
                {
                    lastDate = lastDate.AddDays(1);
                    datelist.Add(new MDate() { Text = lastDate.Day.ToString(), Value = lastDate, OtherMonth = true });
                }
            }
            #endregion

            System.Collections.Generic.List<MWeekCollection> results = new System.Collections.Generic.List<MWeekCollection>();
            for (int i = 0; i < 6; i++)
            {
                MWeekCollection ss = new MWeekCollection();
                ss.IsSelected = false;
                ss.Collection = new System.Collections.Generic.List<MDate>();
                for (int j = 0; j < 7; j++)
                {
                    // Cells outside StartDate to EndDate, compared by date only, are marked
                    // Disable but still shown.
                    MDate temp = datelist[i * 7 + j];
                    if (StartDate != null)
                    {
                        if (temp.Value.Date < StartDate.Value.Date)
                        {
                            temp.Disable = true;
                        }
                    }
                    if (EndDate != null)
                    {
                        if (temp.Value.Date > EndDate.Value.Date)
                        {
                            temp.Disable = true;
                        }
                    }
                    ss.Collection.Add(temp);
                }
                // A row is disabled only when all its days are out of range: its Sunday (index 6)
                // is before StartDate, or its Monday (index 0) is after EndDate.
                if (StartDate != null)
                {
                    if (ss.Collection[6].Value.Date < StartDate.Value.Date)
                    {
                        ss.Disable = true;
                    }
                }
                if (EndDate != null)
                {
                    if (ss.Collection[0].Value.Date > EndDate.Value.Date)
                    {
                        ss.Disable = true;
                    }
                }
                results.Add(ss);
            }
            return results;
        }

        /// <summary>
        /// 下一年
        /// </summary>
        private void _nextYear_Click(object sender, RoutedEventArgs e)
        {
            // Navigation moves only the displayed month and rebuilds rows whose IsSelected starts
            // false. SelectedStartDate and SelectedEndDate change only when a row is selected.
            _currentDate = _currentDate.AddYears(1);
            _title.Content = _currentDate.ToString("yyyy年MM月");
            _dayView.ItemsSource = GetDayViewSource(_currentDate);
            RefreshDisableButton();
        }
        /// <summary>
        /// 下一月
        /// </summary>
        private void _nextMonth_Click(object sender, RoutedEventArgs e)
        {
            // AddMonths keeps the day when it exists and otherwise moves to the month's last day,
            // so the 31st becomes the 30th. This does no harm because only the year and month are
            // used here.
            _currentDate = _currentDate.AddMonths(1);
            _title.Content = _currentDate.ToString("yyyy年MM月");
            _dayView.ItemsSource = GetDayViewSource(_currentDate);
            RefreshDisableButton();
        }
        /// <summary>
        /// 上一年
        /// </summary>
        private void _preYear_Click(object sender, RoutedEventArgs e)
        {
            _currentDate = _currentDate.AddYears(-1);
            _title.Content = _currentDate.ToString("yyyy年MM月");
            _dayView.ItemsSource = GetDayViewSource(_currentDate);
            RefreshDisableButton();
        }
        /// <summary>
        /// 上一月
        /// </summary>
        private void _preMonth_Click(object sender, RoutedEventArgs e)
        {
            _currentDate = _currentDate.AddMonths(-1);
            _title.Content = _currentDate.ToString("yyyy年MM月");
            _dayView.ItemsSource = GetDayViewSource(_currentDate);
            RefreshDisableButton();
        }

        /// <summary>
        /// 取得本月第一天
        /// </summary>
        private DateTime FirstDayOfMonth(DateTime datetime)
        {
            // Subtracts Day minus one days and keeps the time of day: the 15th steps back 14 days
            // to the 1st.
            return datetime.AddDays(1 - datetime.Day);
        }

        /// <summary>
        /// 取得本月最后一天
        /// </summary>
        private DateTime LastDayOfMonth(DateTime datetime)
        {
            // Goes to the 1st, forward one month, then back one day. A date in a 30-day month goes
            // to its 1st, then to the 1st of the next month, then back to the 30th.
            DateTime temp = datetime.AddDays(1 - datetime.Day);
            temp = temp.AddMonths(1);
            return temp.AddDays(-1);
        }

        /// <summary>
        /// 得到本周周一的时间
        /// </summary>
        private static DateTime GetMonday(DateTime date)
        {
            // With Monday as 1 and Sunday as 7, a Sunday steps back 6 days to the Monday that
            // opens its week, not forward to the next Monday.
            return date.AddDays(-(DayOfWeekIndex(date.DayOfWeek) - 1));
        }
        /// <summary>
        /// 得到本周周日的时间
        /// </summary>
        private static DateTime GetSunday(DateTime date)
        {
            // A Wednesday (3) moves forward 4 days and a Sunday (7) stays put, so the result is
            // the Sunday that closes a Monday-based week.
            return date.AddDays(7 - DayOfWeekIndex(date.DayOfWeek));
        }

        /// <summary>
        /// 返回当前日期是礼拜几,将周日设置为7
        /// </summary>
        private static int DayOfWeekIndex(DayOfWeek arg)
        {
            // Every DayOfWeek value has a case, so the initial 0 is not returned for a defined
            // enum value.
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

        /// <summary>
        /// 刷新按钮能否点击
        /// </summary>
        private void RefreshDisableButton()
        {
            // Compares the displayed month with the limit, year first. With StartDate in March of
            // some year, showing May of that year disables previous-year and enables
            // previous-month (5 > 3), while showing March of that year disables both.
            if (StartDate != null)
            {
                //不存在小于
                _preYear.IsEnabled = _currentDate.Year > ((DateTime)StartDate).Year;
                //不小于--先去小于年，如果年和截止年相同，再判断月份，相同禁用，不同开启
                //||前面已经开启
                _preMonth.IsEnabled = _preYear.IsEnabled || _currentDate.Month > ((DateTime)StartDate).Month;
            }
            // Mirrors the lower-limit check for EndDate. When a limit is null, the matching
            // buttons keep whatever IsEnabled they already had.
            if (EndDate != null)
            {
                //不存在大于
                _nextYear.IsEnabled = _currentDate.Year < ((DateTime)EndDate).Year;
                //不大于
                _nextMonth.IsEnabled = _nextYear.IsEnabled || _currentDate.Month < ((DateTime)EndDate).Month;
            }

        }

        #endregion
    }
}
