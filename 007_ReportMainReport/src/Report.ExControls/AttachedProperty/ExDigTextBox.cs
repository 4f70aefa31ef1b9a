/*
 * Restricts a TextBox to numeric input and rounds its value on focus loss, all through attached
 * properties. Setting IsDigital to true hooks KeyDown, which lets through only digit and
 * decimal-point keys with at most one point. It also hooks TextChanged, which undoes any insertion
 * that leaves text unable to parse as a double. Setting Round to 0 or more hooks LostFocus, which
 * rewrites the text with that many decimals, but only if IsDigital is also true. The handler
 * delegates sit in static fields shared by every box, and every exception is logged through
 * ReportLog instead of being thrown.
 */
using Report.MainReport.Log;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Report.ExControls.AttachedProperty
{
    /// <summary>附加控件类型</summary>
    public class ExDigTextBox
    {
        #region 数字限制
        /// <summary>
        /// These fields are shared by all text boxes and hold the delegate from the latest enable.
        /// Removal still works for any box, because delegates to the same static method compare
        /// equal.
        /// </summary>
        static KeyEventHandler _event_KeyDown = null;
        static TextChangedEventHandler _event_TextChanged = null;

        public static readonly DependencyProperty IsDigitalProperty =
            DependencyProperty.RegisterAttached("IsDigital", typeof(bool), typeof(ExDigTextBox),
                new UIPropertyMetadata(false, OnIsDigitalChanged));

        public static bool GetIsDigital(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsDigitalProperty);
        }

        public static void SetIsDigital(DependencyObject obj, bool value)
        {
            obj.SetValue(IsDigitalProperty, value);
        }

        protected static void OnIsDigitalChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {            
            try {
                var box = d as TextBox;
                if (box == null) { return; }

                // Turning the flag off only detaches. A field that is still null means no box was
                // ever enabled, so there is nothing to remove.
                if (!(bool)e.NewValue)
                {
                    if (_event_KeyDown != null) { box.KeyDown -= _event_KeyDown; }
                    if (_event_TextChanged != null) { box.TextChanged -= _event_TextChanged; }

                    return;
                }

                // A new delegate is made on each enable and replaces the shared field.
                _event_KeyDown = new KeyEventHandler(tb_KeyDown);
                _event_TextChanged = new TextChangedEventHandler(tb_TextChanged);

                box.KeyDown += _event_KeyDown;
                box.TextChanged += _event_TextChanged;
            }
            catch(System.Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }

        private static void tb_TextChanged(object sender, TextChangedEventArgs e)
        {
            try {
                var box = sender as TextBox;
                // The changes are copied to an array so the first one can be indexed. Only that
                // first change is checked.
                var changeAry = new TextChange[e.Changes.Count];
                e.Changes.CopyTo(changeAry, 0);

                var offset = changeAry[0].Offset;

                //新增内容
                if (changeAry[0].AddedLength > 0)
                {
                    double val = 0;
                    // The whole resulting text must parse as a double under the current culture.
                    // For example, typing "a" into "12" gives "12a", which fails, so the added
                    // character is removed. Setting Text raises TextChanged again, but that change
                    // only removes characters, so AddedLength is 0 and nothing loops.
                    if (!double.TryParse(box.Text, out val))
                    {
                        box.Text = box.Text.Remove(offset, changeAry[0].AddedLength);
                        // Puts the caret back at the point where the rejected text was inserted.
                        box.Select(offset, 0);
                    }
                }
            }
            catch(System.Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }

        private static void tb_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                var box = sender as TextBox;
                // Numeric keypad digits and its decimal key pass through. A second decimal point
                // is blocked if the text already has one.
                if ((e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9) || e.Key == Key.Decimal)
                {
                    if (box.Text.Contains(".") && e.Key == Key.Decimal)
                    {
                        e.Handled = true;
                    }
                    else
                    { e.Handled = false; }

                    return;
                }
                if ((e.Key >= Key.D0 && e.Key <= Key.D9) || e.Key == Key.OemPeriod)
                {
                    // With Shift held, the top-row digit keys type symbols, so they are blocked.
                    // The check needs Shift to be the only modifier.
                    if (e.KeyboardDevice.Modifiers == ModifierKeys.Shift) { e.Handled = true; }
                    else
                    {
                        if (box.Text.Contains(".") && e.Key == Key.OemPeriod)
                        {
                            e.Handled = true;
                        }
                        else
                        { e.Handled = false; }
                    }

                    return;
                }
                // Any key outside the two groups above is marked handled, so the TextBox never
                // receives it.
                e.Handled = true;
            }
            catch(System.Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }
        #endregion

        #region 保留小数位数

        /// <summary>
        /// This is the shared static delegate for LostFocus rounding and follows the same pattern
        /// as the IsDigital handlers.
        /// </summary>
        static RoutedEventHandler _event_round_LostFocus = null;

        /// <summary>
        /// The default of -1, like any negative value, means no rounding. Setting a negative value
        /// detaches the LostFocus handler.
        /// </summary>
        public static readonly DependencyProperty RoundProperty =
            DependencyProperty.RegisterAttached("Round", typeof(int), typeof(ExDigTextBox),
                new UIPropertyMetadata(-1, OnRoundChanged));

        public static int GetRound(DependencyObject obj)
        {
            return (int)obj.GetValue(RoundProperty);
        }

        public static void SetRound(DependencyObject obj, int value)
        {
            obj.SetValue(RoundProperty, value);
        }

        protected static void OnRoundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try {
                var box = d as TextBox;
                if (box == null) { return; }

                if ((int)e.NewValue < 0)
                {
                    if (_event_round_LostFocus != null) { box.LostFocus -= _event_round_LostFocus; }

                    return;
                }

                _event_round_LostFocus = new RoutedEventHandler(tb_LostFocus);

                box.LostFocus += _event_round_LostFocus;
            }
            catch(System.Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }

        private static void tb_LostFocus(object sender, RoutedEventArgs e)
        {
            try {
                var box = sender as TextBox;

                var round = GetRound(box);

                // Rounding applies only to boxes that are also numeric and not empty. For example,
                // with Round set to 2, "3.14159" becomes "3.14" through the "f2" format.
                if (GetIsDigital(box) && round != -1 && !string.IsNullOrEmpty(box.Text))
                {
                    double val = 0;
                    if (double.TryParse(box.Text.Trim(), out val))
                    {
                        if (round < 0) { round = 0; }
                        box.Text = val.ToString("f" + round);
                    }
                }
            }
            catch(System.Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }

        #endregion
    }
}
