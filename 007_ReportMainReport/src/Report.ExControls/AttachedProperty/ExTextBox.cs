/*
 * Shows a watermark in a TextBox through attached properties. While the text is blank and the box
 * is unfocused, the background becomes a VisualBrush that draws DefaultText in
 * DefaultTextForeground, offset by DefaultTextMargin. In every other state the background is
 * Transparent. Setting DefaultText hooks GotFocus, LostFocus, TextChanged and Loaded, and each of
 * these calls InitDefaultText to re-check the state. The foreground and margin have no callbacks
 * and are read only at repaint time.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Pro.Common.Tools;

namespace Report.ExControls.AttachedProperty
{
    /// <summary>
    /// Every member is static, so the base class only matters if someone creates an instance.
    /// </summary>
    public class ExTextBox:DependencyObject
    {
        #region DefaultText

        public static readonly DependencyProperty DefaultTextProperty =
            DependencyProperty.RegisterAttached("DefaultText", typeof(string), typeof(ExTextBox),
                new UIPropertyMetadata(string.Empty, OnDefaultTextPropertyChanged));

        public static string GetDefaultText(DependencyObject obj)
        {
            return (string) obj.GetValue(DefaultTextProperty);
        }

        public static void SetDefaultText(DependencyObject obj, string value)
        {
            obj.SetValue(DefaultTextProperty, value);
        }

        #endregion

        #region DefaultTextForeground

        public static readonly DependencyProperty DefaultTextForegroundProperty =
            DependencyProperty.RegisterAttached("DefaultTextForeground", typeof(Brush), typeof(ExTextBox),
                new UIPropertyMetadata(Brushes.Gray));

        public static Brush GetDefaultTextForeground(DependencyObject obj)
        {
            return (Brush) obj.GetValue(DefaultTextForegroundProperty);
        }

        public static void SetDefaultTextForeground(DependencyObject obj, Brush value)
        {
            obj.SetValue(DefaultTextForegroundProperty, value);
        }

        #endregion

        #region DefaultTextMargin

        /// <summary>
        /// The default left offset of 8 places the watermark where the ComboBox placeholders sit.
        /// Only the Left and Top values are used.
        /// </summary>
        public static readonly DependencyProperty DefaultTextMarginProperty =
            DependencyProperty.RegisterAttached("DefaultTextMargin", typeof(Thickness), typeof(ExTextBox),
                new UIPropertyMetadata(new Thickness(8,0,0,0)));

        public static Thickness GetDefaultTextMargin(DependencyObject obj)
        {
            return (Thickness)obj.GetValue(DefaultTextMarginProperty);
        }

        public static void SetDefaultTextMargin(DependencyObject obj, Thickness value)
        {
            obj.SetValue(DefaultTextMarginProperty, value);
        }
        #endregion

        /// <summary>
        /// The target is expected to be a TextBox. Detaching every handler first keeps each event
        /// subscribed once when DefaultText is set again.
        /// </summary>
        private static void OnDefaultTextPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as TextBox).GotFocus -= box_DefaultTextGotFocus;
            (d as TextBox).LostFocus -= box_LostFocus;
            (d as TextBox).TextChanged -= box_TextChanged;
            (d as TextBox).Loaded -= box_Loaded;
            var tb = d as TextBox;

            tb.GotFocus += box_DefaultTextGotFocus;
            tb.LostFocus += box_LostFocus;
            tb.TextChanged += box_TextChanged;
            tb.Loaded += box_Loaded;
            // Painting happens after the hooks are in place, so the box starts in the right state.
            InitDefaultText(tb);
        }

        private static void box_Loaded(object sender, RoutedEventArgs e)
        {
            InitDefaultText(sender as TextBox);
        }

        private static void box_TextChanged(object sender, TextChangedEventArgs e)
        {
            InitDefaultText(sender as TextBox);
        }

        /// <summary>
        /// Once the box gains focus, IsFocused is true and the watermark is replaced by Transparent
        /// while the user types.
        /// </summary>
        private static void box_DefaultTextGotFocus(object sender, RoutedEventArgs e)
        {
            InitDefaultText(sender as TextBox);
        }

        private static void box_LostFocus(object sender, RoutedEventArgs e)
        {
            InitDefaultText(sender as TextBox);
        }

        private static void InitDefaultText(TextBox box)
        {
            // Trim makes whitespace-only text count as empty, so "   " still shows the watermark
            // while the box is unfocused.
            if (box.Text.Trim().Length == 0 && !box.IsFocused)
            {
                VisualBrush brush = new VisualBrush();
                brush.TileMode = TileMode.None;
                brush.Opacity = 1d;
                brush.Stretch=Stretch.None;
                brush.AlignmentX = AlignmentX.Left;
                // Stretch is None, so the TextBlock keeps its natural size and is centred
                // vertically within the viewport height.
                brush.AlignmentY = AlignmentY.Center;
                TextBlock visual = new TextBlock()
                {
                    Text = GetDefaultText(box),
                    FontSize=box.FontSize,
                    Foreground = GetDefaultTextForeground(box)
                };
                brush.Visual = visual;
                brush.ViewportUnits = BrushMappingMode.Absolute;

               Thickness margin = GetDefaultTextMargin(box);
                double width = MyMeasure.MeasureTextWidth(GetDefaultText(box), box.FontSize, box.FontFamily.ToString());
                // For example, margin (8,0,0,0), text 40 wide, Height left Auto and ActualHeight
                // 24 give Rect(8, 0, 40, 24).
                brush.Viewport = new Rect(margin.Left,margin.Top, width, double.IsNaN(box.Height) ? box.ActualHeight : box.Height);
                box.Background = brush;
            }
            else
            {
                box.Background = Brushes.Transparent; ;
            }
        }


        #region 错误提示

        /// <summary>
        /// This class only stores this value and never reads it.
        /// </summary>
        public static readonly DependencyProperty IsErrorProperty =
            DependencyProperty.RegisterAttached("IsError", typeof(bool), typeof(ExTextBox),
                new UIPropertyMetadata(false));

        public static bool GetIsError(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsErrorProperty);
        }

        public static void SetIsError(DependencyObject obj, bool value)
        {
            obj.SetValue(IsErrorProperty, value);
        }

        #endregion
    }
}
