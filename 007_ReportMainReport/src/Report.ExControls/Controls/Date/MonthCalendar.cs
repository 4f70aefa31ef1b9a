/*
 * Lets the user pick one whole month at a time, optionally limited to a window from StartDate to
 * EndDate. OnApplyTemplate looks up a year label, previous/next year buttons and twelve month
 * radio buttons, checks the radio for SelectedStartDate's month, and seeds _currentDate, which
 * holds the year being browsed. The year buttons move _currentDate by whole years. Each such move,
 * like template application and ReLoadView, recomputes which buttons are enabled in
 * RefreshDisableMonth. Clicking a month turns it into a first-to-last-day range in the browsed
 * year, clips that range to the window, writes SelectedStartDate and SelectedEndDate, and raises
 * SelectedDateChanged.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Report.ExControls.Controls.Date
{
    /// <summary>
    /// The selection defaults are evaluated once, when the type's static fields are initialized.
    /// SelectedStartDate defaults to the first day of that month and SelectedEndDate to its last
    /// day; DaysInMonth gives 29 for February 2024. StartDate and EndDate default to null, meaning
    /// no bound. They have no change callbacks, so new bounds reach the buttons only at the next
    /// RefreshDisableMonth.
    /// </summary>
    public class MonthCalendar : Control
    {
        /// <summary>
        /// 选择开始日期
        /// </summary>
        public static readonly DependencyProperty SelectedStartDateProperty =
            DependencyProperty.Register(
                "SelectedStartDate",
                typeof(DateTime),
                typeof(MonthCalendar),
                new PropertyMetadata(new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1)));

        /// <summary>
        /// 选择结束日期
        /// </summary>
        public static readonly DependencyProperty SelectedEndDateProperty =
            DependencyProperty.Register(
                "SelectedEndDate",
                typeof(DateTime),
                typeof(MonthCalendar),
                new PropertyMetadata(new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month))));

        /// <summary>
        /// 开始日期
        /// </summary>
        public static readonly DependencyProperty StartDateProperty =
            DependencyProperty.Register(
                "StartDate",
                typeof(Nullable<DateTime>),
                typeof(MonthCalendar),
                new PropertyMetadata(null));

        /// <summary>
        /// 结束日期
        /// </summary>
        public static readonly DependencyProperty EndDateProperty =
            DependencyProperty.Register(
                "EndDate",
                typeof(Nullable<DateTime>),
                typeof(MonthCalendar),
                new PropertyMetadata(null));
        /// <summary>
        /// 选择开始日期改变事件
        /// </summary>
        public event RoutedEventHandler SelectedDateChanged;

        /// <summary>
        /// 年份元素名称
        /// </summary>
        private const string ElementYearLabel = "PART_Year_Label";

        /// <summary>
        /// 前一年按钮元素名称
        /// </summary>
        private const string ElementPreButton = "PART_Pre_Button";

        /// <summary>
        /// 下一年按钮元素名称 
        /// </summary>
        private const string ElementNextButton = "PART_Next_Button";

        /// <summary>
        /// 1月按钮元素名称
        /// </summary>
        private const string ElementJanuaryRadio = "PART_January_Radio";

        /// <summary>
        /// 2月按钮元素名称
        /// </summary>
        private const string ElementFebruaryRadio = "PART_February_Radio";

        /// <summary>
        /// 3月按钮元素名称
        /// </summary>
        private const string ElementMarchRadio = "PART_March_Radio";

        /// <summary>
        /// 4月按钮元素名称
        /// </summary>
        private const string ElementAprilRadio = "PART_April_Radio";

        /// <summary>
        /// 5月按钮元素名称
        /// </summary>
        private const string ElementMayRadio = "PART_May_Radio";

        /// <summary>
        /// 6月按钮元素名称
        /// </summary>
        private const string ElementJuneRadio = "PART_June_Radio";

        /// <summary>
        /// 7月按钮元素名称
        /// </summary>
        private const string ElementJuleRadio = "PART_Jule_Radio";

        /// <summary>
        /// 8月按钮元素名称
        /// </summary>
        private const string ElementAugustRadio = "PART_August_Radio";

        /// <summary>
        /// 9月按钮元素名称
        /// </summary>
        private const string ElementSeptemberRadio = "PART_September_Radio";

        /// <summary>
        /// 10月按钮元素名称
        /// </summary>
        private const string ElementOctoberRadio = "PART_October_Radio";

        /// <summary>
        /// 11月按钮元素名称
        /// </summary>
        private const string ElementNovemberRadio = "PART_November_Radio";

        /// <summary>
        /// 12月按钮元素名称
        /// </summary>
        private const string ElementDecemberRadio = "PART_December_Radio";

        /// <summary>
        /// 年份文本块
        /// </summary>
        private Label _year;
        /// <summary>
        /// 前一年按钮
        /// </summary>
        private Button _pre;
        /// <summary>
        /// 下一年按钮 
        /// </summary>
        private Button _next;
        /// <summary>
        /// 1月按钮
        /// </summary>
        private RadioButton _january;
        /// <summary>
        /// 2月按钮
        /// </summary>
        private RadioButton _february;
        /// <summary>
        /// 3月按钮
        /// </summary>
        private RadioButton _march;
        /// <summary>
        /// 4月按钮
        /// </summary>
        private RadioButton _april;
        /// <summary>
        /// 5月按钮
        /// </summary>
        private RadioButton _may;
        /// <summary>
        /// 6月按钮
        /// </summary>
        private RadioButton _june;
        /// <summary>
        /// 7月按钮
        /// </summary>
        private RadioButton _jule;
        /// <summary>
        /// 8月按钮
        /// </summary>
        private RadioButton _august;
        /// <summary>
        /// 9月按钮
        /// </summary>
        private RadioButton _september;
        /// <summary>
        /// 10月按钮
        /// </summary>
        private RadioButton _october;
        /// <summary>
        /// 11月按钮
        /// </summary>
        private RadioButton _november;
        /// <summary>
        /// 12月按钮
        /// </summary>
        private RadioButton _december;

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
            set { SetValue(SelectedEndDateProperty, value); }
        }

        /// <summary>
        /// 开始日期
        /// </summary>
        public DateTime? StartDate
        {
            // Null means no lower bound. When a clicked month starts on an earlier day, its start
            // is replaced by this full value, time of day included.
            get { return (DateTime?)GetValue(StartDateProperty); }
            set { SetValue(StartDateProperty, value); }
        }

        /// <summary>
        /// 结束日期
        /// </summary>
        public DateTime? EndDate
        {
            // Null means no upper bound. When a clicked month ends on a later day, its end is
            // replaced by this full value.
            get { return (DateTime?)GetValue(EndDateProperty); }
            set { SetValue(EndDateProperty, value); }
        }

        /// <summary>
        /// Any date in the year being browsed; only its year and month are read. OnApplyTemplate
        /// and ReLoadView set it from SelectedStartDate, and the year buttons move it by whole
        /// years, so its month stays that of SelectedStartDate at that moment.
        /// </summary>
        private DateTime _currentDate;

        static MonthCalendar()
        {
            // Points the default style key at this type so WPF looks up the default style keyed by
            // MonthCalendar in the theme resources; that template is where the PART_ elements come
            // from.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MonthCalendar), new FrameworkPropertyMetadata(typeof(MonthCalendar)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MonthCalendar" /> class.
        /// </summary>
        public MonthCalendar()
        {
        }

        /// <summary>
        /// Builds the visual tree for the <see cref="T:System.Windows.Controls.UserControl" /> when a new template is applied.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Handlers are detached from the parts of a previous template first, so a re-applied
            // template does not keep old parts wired or attach the same handler twice.
            if (_pre != null)
            {
                _pre.Click -= _pre_Click;
            }
            if (_next != null)
            {
                _next.Click -= _next_Click;
            }
            if (_january != null)
            {
                _january.Click -= _month_Checked;
            }
            if (_february != null)
            {
                _february.Click -= _month_Checked;
            }
            if (_march != null)
            {
                _march.Click -= _month_Checked;
            }
            if (_april != null)
            {
                _april.Click -= _month_Checked;
            }
            if (_may != null)
            {
                _may.Click -= _month_Checked;
            }
            if (_june != null)
            {
                _june.Click -= _month_Checked;
            }
            if (_jule != null)
            {
                _jule.Click -= _month_Checked;
            }
            if (_august != null)
            {
                _august.Click -= _month_Checked;
            }
            if (_september != null)
            {
                _september.Click -= _month_Checked;
            }
            if (_october != null)
            {
                _october.Click -= _month_Checked;
            }
            if (_november != null)
            {
                _november.Click -= _month_Checked;
            }
            if (_december != null)
            {
                _december.Click -= _month_Checked;
            }


            // Every part must be present with the matching type, because the lines below
            // dereference each field; an element of another type makes the cast throw
            // InvalidCastException.
            _year = (Label)GetTemplateChild(ElementYearLabel);
            _pre = (Button)GetTemplateChild(ElementPreButton);
            _next = (Button)GetTemplateChild(ElementNextButton);
            _january = (RadioButton)GetTemplateChild(ElementJanuaryRadio);
            _february = (RadioButton)GetTemplateChild(ElementFebruaryRadio);
            _march = (RadioButton)GetTemplateChild(ElementMarchRadio);
            _april = (RadioButton)GetTemplateChild(ElementAprilRadio);
            _may = (RadioButton)GetTemplateChild(ElementMayRadio);
            _june = (RadioButton)GetTemplateChild(ElementJuneRadio);
            _jule = (RadioButton)GetTemplateChild(ElementJuleRadio);
            _august = (RadioButton)GetTemplateChild(ElementAugustRadio);
            _september = (RadioButton)GetTemplateChild(ElementSeptemberRadio);
            _october = (RadioButton)GetTemplateChild(ElementOctoberRadio);
            _november = (RadioButton)GetTemplateChild(ElementNovemberRadio);
            _december = (RadioButton)GetTemplateChild(ElementDecemberRadio);

            // The label shows SelectedStartDate's year, which is also where _currentDate starts
            // below.
            _year.Content = SelectedStartDate.Year.ToString();
            _pre.Click += _pre_Click;
            _next.Click += _next_Click;
            // The radio for SelectedStartDate's month is checked before any Click handler is
            // attached. Setting IsChecked raises Checked, not Click, so no selection is made here.
            if (SelectedStartDate.Month == 1)
            {
                _january.IsChecked = true;
            }
            if (SelectedStartDate.Month == 2)
            {
                _february.IsChecked = true;
            }
            if (SelectedStartDate.Month == 3)
            {
                _march.IsChecked = true;
            }
            if (SelectedStartDate.Month == 4)
            {
                _april.IsChecked = true;
            }
            if (SelectedStartDate.Month == 5)
            {
                _may.IsChecked = true;
            }
            if (SelectedStartDate.Month == 6)
            {
                _june.IsChecked = true;
            }
            if (SelectedStartDate.Month == 7)
            {
                _jule.IsChecked = true;
            }
            if (SelectedStartDate.Month == 8)
            {
                _august.IsChecked = true;
            }
            if (SelectedStartDate.Month == 9)
            {
                _september.IsChecked = true;
            }
            if (SelectedStartDate.Month == 10)
            {
                _october.IsChecked = true;
            }
            if (SelectedStartDate.Month == 11)
            {
                _november.IsChecked = true;
            }
            if (SelectedStartDate.Month == 12)
            {
                _december.IsChecked = true;
            }

            // Click is handled rather than Checked, so only a user click selects a month. Clicking
            // the already checked month also raises Click and reselects it.
            _january.Click += _month_Checked;
            _february.Click += _month_Checked;
            _march.Click += _month_Checked;
            _april.Click += _month_Checked;
            _may.Click += _month_Checked;
            _june.Click += _month_Checked;
            _jule.Click += _month_Checked;
            _august.Click += _month_Checked;
            _september.Click += _month_Checked;
            _october.Click += _month_Checked;
            _november.Click += _month_Checked;
            _december.Click += _month_Checked;

            // _currentDate must be set before RefreshDisableMonth, which compares its year with
            // StartDate and EndDate.
            _currentDate = SelectedStartDate;
            RefreshDisableMonth();
        }

        private void _month_Checked(object sender, RoutedEventArgs e)
        {
            // The month number comes from comparing the sender's Name with the PART_ names, not
            // from which field holds the sender. The template must therefore give each radio
            // exactly that name.
            RadioButton control = sender as RadioButton;
            int month = 0;
            if (control.Name == ElementJanuaryRadio)
            {
                month = 1;
            }
            if (control.Name == ElementFebruaryRadio)
            {
                month = 2;
            }
            if (control.Name == ElementMarchRadio)
            {
                month = 3;
            }
            if (control.Name == ElementAprilRadio)
            {
                month = 4;
            }
            if (control.Name == ElementMayRadio)
            {
                month = 5;
            }
            if (control.Name == ElementJuneRadio)
            {
                month = 6;
            }
            if (control.Name == ElementJuleRadio)
            {
                month = 7;
            }
            if (control.Name == ElementAugustRadio)
            {
                month = 8;
            }
            if (control.Name == ElementSeptemberRadio)
            {
                month = 9;
            }
            if (control.Name == ElementOctoberRadio)
            {
                month = 10;
            }
            if (control.Name == ElementNovemberRadio)
            {
                month = 11;
            }
            if (control.Name == ElementDecemberRadio)
            {
                month = 12;
            }


            // Shifting by the month difference keeps the browsed year. With _currentDate
            // 2023-05-31, March gives AddMonths(-(5 - 3)) = 2023-03-31. February gives 2023-02-28,
            // because AddMonths clamps the day; that does no harm, since only year and month are
            // used next.
            DateTime date = _currentDate.AddMonths(-(_currentDate.Month - month));

            // Builds a whole-month range at midnight: for 2024-02 the start is 2024-02-01 and the
            // end is 2024-02-29.
            DateTime start = new DateTime(date.Year, date.Month, 1);
            DateTime end = new DateTime(date.Year, date.Month, DateTime.DaysInMonth(date.Year, date.Month));

            // Clipping compares dates only. With StartDate 2024-02-10 14:00, picking February
            // gives SelectedStartDate 2024-02-10 14:00, so the bound's time of day is kept.
            if (StartDate.HasValue)
            {
                if (start.Date < StartDate.Value.Date)
                {
                    SelectedStartDate = StartDate.Value;
                }
                else
                {
                    SelectedStartDate = start;
                }
            }
            else
            {
                SelectedStartDate = start;
            }

            // The end is clipped the same way. With EndDate 2024-02-20, February gives
            // SelectedEndDate 2024-02-20. With no EndDate, or an EndDate in a later month, the
            // month's last day is kept.
            if (EndDate.HasValue)
            {
                if (end.Date > EndDate.Value.Date)
                {
                    SelectedEndDate = EndDate.Value;
                }
                else
                {
                    SelectedEndDate = end;
                }
            }
            else
            {
                SelectedEndDate = end;
            }


            // Raised only after both properties are written, so handlers see the new pair; the
            // click's own RoutedEventArgs is passed on.
            if (SelectedDateChanged != null)
            {
                SelectedDateChanged(this, e);
            }
        }

        /// <summary>
        /// 重新加载
        /// </summary>
        public void ReLoadView()
        {
            // Returns the browsed year to SelectedStartDate's year, for use after a caller has
            // changed the selection or bounds from code. Before the template is applied it only
            // resets _currentDate. _january is checked as the sign that OnApplyTemplate has
            // assigned the parts RefreshDisableMonth uses.
            _currentDate = SelectedStartDate;
            if (_year != null)
            {
                _year.Content = _currentDate.Year.ToString();
            }
            if (_january != null)
            {
                RefreshDisableMonth();
            }
        }

        /// <summary>
        /// Browses one year forward. Only the label and the enabled states change; the selection
        /// and the checked radio stay as they were.
        /// </summary>
        private void _next_Click(object sender, RoutedEventArgs e)
        {
            _currentDate = _currentDate.AddYears(1);
            _year.Content = _currentDate.Year.ToString();
            RefreshDisableMonth();
        }

        /// <summary>
        /// Browses one year back. AddYears keeps the month and clamps the day, so 2024-02-29
        /// becomes 2023-02-28.
        /// </summary>
        private void _pre_Click(object sender, RoutedEventArgs e)
        {
            _currentDate = _currentDate.AddYears(-1);
            _year.Content = _currentDate.Year.ToString();
            RefreshDisableMonth();
        }

        /// <summary>
        /// Recomputes enabled states in two passes over shared button state. The StartDate pass
        /// sets _pre and the months' lower limit. The EndDate pass then narrows or re-enables
        /// months against the upper limit, reading what the first pass left. Without StartDate the
        /// first pass is skipped, and without EndDate the second is; the affected buttons then keep
        /// their current states.
        /// </summary>
        private void RefreshDisableMonth()
        {
            if (StartDate != null)
            {
                // _pre is enabled only while the browsed year is after StartDate's year. At or
                // before that year, each month m is enabled when StartDate.Month <= m; for
                // example, a StartDate in March disables January and February.
                _pre.IsEnabled = _currentDate.Year > StartDate.Value.Year;
                if (!_pre.IsEnabled)
                {
                    _january.IsEnabled = StartDate.Value.Month <= 1;
                    _february.IsEnabled = StartDate.Value.Month <= 2;
                    _march.IsEnabled = StartDate.Value.Month <= 3;
                    _april.IsEnabled = StartDate.Value.Month <= 4;
                    _may.IsEnabled = StartDate.Value.Month <= 5;
                    _june.IsEnabled = StartDate.Value.Month <= 6;
                    _jule.IsEnabled = StartDate.Value.Month <= 7;
                    _august.IsEnabled = StartDate.Value.Month <= 8;
                    _september.IsEnabled = StartDate.Value.Month <= 9;
                    _october.IsEnabled = StartDate.Value.Month <= 10;
                    _november.IsEnabled = StartDate.Value.Month <= 11;
                    _december.IsEnabled = StartDate.Value.Month <= 12;
                }
                else
                {
                    // When the browsed year is after StartDate's year, months before StartDate's
                    // month are switched back on and the others keep their present state. With
                    // StartDate 2020-03-15, browsing 2021 enables January and February and leaves
                    // March to December as they were.
                    _january.IsEnabled = StartDate.Value.Month <= 1 ? _january.IsEnabled : true;
                    _february.IsEnabled = StartDate.Value.Month <= 2 ? _february.IsEnabled : true;
                    _march.IsEnabled = StartDate.Value.Month <= 3 ? _march.IsEnabled : true;
                    _april.IsEnabled = StartDate.Value.Month <= 4 ? _april.IsEnabled : true;
                    _may.IsEnabled = StartDate.Value.Month <= 5 ? _may.IsEnabled : true;
                    _june.IsEnabled = StartDate.Value.Month <= 6 ? _june.IsEnabled : true;
                    _jule.IsEnabled = StartDate.Value.Month <= 7 ? _jule.IsEnabled : true;
                    _august.IsEnabled = StartDate.Value.Month <= 8 ? _august.IsEnabled : true;
                    _september.IsEnabled = StartDate.Value.Month <= 9 ? _september.IsEnabled : true;
                    _october.IsEnabled = StartDate.Value.Month <= 10 ? _october.IsEnabled : true;
                    _november.IsEnabled = StartDate.Value.Month <= 11 ? _november.IsEnabled : true;
                    _december.IsEnabled = StartDate.Value.Month <= 12 ? _december.IsEnabled : true;
                }
            }
            if (EndDate != null)
            {
                // _next is enabled only while the browsed year is before EndDate's year. In
                // EndDate's year or later, month m stays enabled only if it already was and m <=
                // EndDate.Month. With EndDate 2021-08-10, browsing 2021 disables September to
                // December, while January to August keep the StartDate pass's result.
                _next.IsEnabled = _currentDate.Year < EndDate.Value.Year;
                if (!_next.IsEnabled)
                {
                    _january.IsEnabled = _january.IsEnabled && !(EndDate.Value.Month < 1);
                    _february.IsEnabled = _february.IsEnabled && !(EndDate.Value.Month < 2);
                    _march.IsEnabled = _march.IsEnabled && !(EndDate.Value.Month < 3);
                    _april.IsEnabled = _april.IsEnabled && !(EndDate.Value.Month < 4);
                    _may.IsEnabled = _may.IsEnabled && !(EndDate.Value.Month < 5);
                    _june.IsEnabled =  _june.IsEnabled && !(EndDate.Value.Month < 6);
                    _jule.IsEnabled = _jule.IsEnabled && !(EndDate.Value.Month < 7);
                    _august.IsEnabled = _august.IsEnabled && !(EndDate.Value.Month < 8);
                    _september.IsEnabled = _september.IsEnabled && !(EndDate.Value.Month < 9);
                    _october.IsEnabled = _october.IsEnabled && !(EndDate.Value.Month < 10);
                    _november.IsEnabled = _november.IsEnabled && !(EndDate.Value.Month < 11);
                    _december.IsEnabled = _december.IsEnabled && !(EndDate.Value.Month < 12);
                }
                else
                {
                    // When the browsed year is before EndDate's year, months up to EndDate's month
                    // keep their state. Later months are re-enabled unless IsNotBeforeStart places
                    // them before StartDate in the same year. With StartDate 2020-03-15 and
                    // EndDate 2021-08-10, browsing 2020 leaves _pre off, and months 9 to 12 pass 3
                    // <= m, so they stay enabled.
                    _january.IsEnabled = EndDate.Value.Month >= 1 ? _january.IsEnabled : IsNotBeforeStart(1);
                    _february.IsEnabled = EndDate.Value.Month >= 2 ? _february.IsEnabled : IsNotBeforeStart(2);
                    _march.IsEnabled = EndDate.Value.Month >= 3 ? _march.IsEnabled : IsNotBeforeStart(3);
                    _april.IsEnabled = EndDate.Value.Month >= 4 ? _april.IsEnabled : IsNotBeforeStart(4);
                    _may.IsEnabled = EndDate.Value.Month >= 5 ? _may.IsEnabled : IsNotBeforeStart(5);
                    _june.IsEnabled = EndDate.Value.Month >= 6 ? _june.IsEnabled : IsNotBeforeStart(6);
                    _jule.IsEnabled = EndDate.Value.Month >= 7 ? _jule.IsEnabled : IsNotBeforeStart(7);
                    _august.IsEnabled = EndDate.Value.Month >= 8 ? _august.IsEnabled : IsNotBeforeStart(8);
                    _september.IsEnabled = EndDate.Value.Month >= 9 ? _september.IsEnabled : IsNotBeforeStart(9);
                    _october.IsEnabled = EndDate.Value.Month >= 10 ? _october.IsEnabled : IsNotBeforeStart(10);
                    _november.IsEnabled = EndDate.Value.Month >= 11 ? _november.IsEnabled : IsNotBeforeStart(11);
                    _december.IsEnabled = EndDate.Value.Month >= 12 ? _december.IsEnabled : IsNotBeforeStart(12);
                }
            }
        }

        /// <summary>
        /// 当前年份中该月是否不早于开始日期
        /// </summary>
        private bool IsNotBeforeStart(int month)
        {
            // Reads _pre.IsEnabled, so it must run after the StartDate pass has set it. It returns
            // true when there is no StartDate, when the browsed year is after StartDate's year, or
            // when month is at or after StartDate's month. For a StartDate in May of the browsed
            // year, month 4 gives false and month 5 gives true.
            return StartDate == null || _pre.IsEnabled || StartDate.Value.Month <= month;
        }
    }
}
