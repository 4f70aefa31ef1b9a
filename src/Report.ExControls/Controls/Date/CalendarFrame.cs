using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Report.ExControls.Controls.Date
{
    /// <summary>
    /// 自定义时间段: 按钮显示所选时间段, 弹出开始和结束两个日历, 确定后生效
    /// </summary>
    public class CalendarFrame : Control
    {
        public static readonly DependencyProperty SelectedStartDateProperty = DependencyProperty.Register(
            "SelectedStartDate", typeof(DateTime), typeof(CalendarFrame), new PropertyMetadata(DateTime.Now.Date.AddDays(-7), OnSelectedDateChanged));

        public static readonly DependencyProperty SelectedEndDateProperty = DependencyProperty.Register(
            "SelectedEndDate", typeof(DateTime), typeof(CalendarFrame), new PropertyMetadata(DateTime.Now.Date.AddDays(-1), OnSelectedDateChanged));

        public static readonly DependencyProperty EndDateProperty = DependencyProperty.Register(
            "EndDate", typeof(DateTime?), typeof(CalendarFrame), new PropertyMetadata(null));

        private const string ElementToggleButton = "PART_Button_Calendar";
        private const string ElementStartCalendar = "PART_Start_Calendar";
        private const string ElementEndCalendar = "PART_End_Calendar";
        private const string ElementOkButton = "PART_OK_Button";

        private ToggleButton _button;
        private Calendar _start;
        private Calendar _end;

        static CalendarFrame()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CalendarFrame), new FrameworkPropertyMetadata(typeof(CalendarFrame)));
        }

        /// <summary>
        /// 选中的时间段改变
        /// </summary>
        public event RoutedEventHandler SelectedDateChanged;

        public DateTime SelectedStartDate
        {
            get { return (DateTime)GetValue(SelectedStartDateProperty); }
            set { SetValue(SelectedStartDateProperty, value); }
        }

        public DateTime SelectedEndDate
        {
            get { return (DateTime)GetValue(SelectedEndDateProperty); }
            set { SetValue(SelectedEndDateProperty, value); }
        }

        /// <summary>
        /// 可选的最大日期
        /// </summary>
        public DateTime? EndDate
        {
            get { return (DateTime?)GetValue(EndDateProperty); }
            set { SetValue(EndDateProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (_button != null)
            {
                _button.Checked -= _button_Checked;
            }
            ButtonBase aOk = GetTemplateChild(ElementOkButton) as ButtonBase;
            if (aOk != null)
            {
                aOk.Click += _ok_Click;
            }
            _button = GetTemplateChild(ElementToggleButton) as ToggleButton;
            _start = GetTemplateChild(ElementStartCalendar) as Calendar;
            _end = GetTemplateChild(ElementEndCalendar) as Calendar;
            if (_button != null)
            {
                _button.Checked += _button_Checked;
            }
            foreach (Calendar aCalendar in new[] { _start, _end })
            {
                // 日历选中后会捕获鼠标, 释放后"确定"一次点击即可
                aCalendar.PreviewMouseUp += (sender, e) =>
                {
                    if (Mouse.Captured is CalendarItem)
                    {
                        Mouse.Capture(null);
                    }
                };
            }
            ShowText();
        }

        /// <summary>
        /// 弹出时显示当前的时间段
        /// </summary>
        private void _button_Checked(object sender, RoutedEventArgs e)
        {
            foreach (Calendar aCalendar in new[] { _start, _end })
            {
                aCalendar.DisplayDateEnd = EndDate;
            }
            _start.SelectedDate = _start.DisplayDate = SelectedStartDate.Date;
            _end.SelectedDate = _end.DisplayDate = SelectedEndDate.Date;
        }

        private void _ok_Click(object sender, RoutedEventArgs e)
        {
            DateTime aStart = _start.SelectedDate ?? SelectedStartDate.Date;
            DateTime aEnd = _end.SelectedDate ?? SelectedEndDate.Date;
            SelectedStartDate = aStart <= aEnd ? aStart : aEnd;
            SelectedEndDate = aStart <= aEnd ? aEnd : aStart;
            _button.IsChecked = false;
            if (SelectedDateChanged != null)
            {
                SelectedDateChanged(this, new RoutedEventArgs());
            }
        }

        private static void OnSelectedDateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((CalendarFrame)d).ShowText();
        }

        private void ShowText()
        {
            if (_button != null)
            {
                _button.Content = SelectedStartDate.ToString("yyyy年MM月dd日") + "-" + SelectedEndDate.ToString("yyyy年MM月dd日");
            }
        }
    }
}
