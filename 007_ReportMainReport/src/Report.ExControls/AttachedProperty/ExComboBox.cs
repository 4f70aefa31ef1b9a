/*
 * Gives a ComboBox a placeholder text through attached properties, along with a placeholder brush,
 * a label text and an error flag. Setting DefaultText hooks the box's Loaded and SelectionChanged
 * events. Each hook calls InitDefaultText, which paints the placeholder as a VisualBrush
 * background while nothing is selected and clears it to Transparent otherwise. LabelText and
 * IsError only hold values, and nothing in this class reacts to them.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Pro.Common.Tools;

namespace Report.ExControls.AttachedProperty
{
    public class ExComboBox
    {
        #region DefaultText

        /// <summary>
        /// The change callback runs only when the value differs from the previous one, so leaving
        /// DefaultText at its empty default never hooks the box.
        /// </summary>
        public static readonly DependencyProperty DefaultTextProperty =
            DependencyProperty.RegisterAttached("DefaultText", typeof(string), typeof(ExComboBox),
                new UIPropertyMetadata(string.Empty, OnDefaultTextPropertyChanged));

        public static string GetDefaultText(DependencyObject obj)
        {
            return (string)obj.GetValue(DefaultTextProperty);
        }

        public static void SetDefaultText(DependencyObject obj, string value)
        {
            obj.SetValue(DefaultTextProperty, value);
        }

        #endregion

        #region DefaultTextForeground

        /// <summary>
        /// This property has no change callback. A new brush takes effect only on the next repaint,
        /// which happens when DefaultText changes, the box loads or the selection changes.
        /// </summary>
        public static readonly DependencyProperty DefaultTextForegroundProperty =
            DependencyProperty.RegisterAttached("DefaultTextForeground", typeof(Brush), typeof(ExComboBox),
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

        /// <summary>
        /// The target is expected to be a ComboBox, because every cast here is used without a null
        /// check. Handlers are removed before they are added, so setting DefaultText again keeps
        /// one subscription per event. Removing a handler that was never attached does nothing.
        /// </summary>
        private static void OnDefaultTextPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ComboBox).Loaded -= Box_Loaded;
            (d as ComboBox).SelectionChanged -= box_SelectionChanged;

            var tb = d as ComboBox;

            // Paints at once so the placeholder shows without waiting for an event.
            InitDefaultText(tb);

            tb.SelectionChanged += box_SelectionChanged;
            // Before layout ActualHeight is 0, so the repaint on Loaded gives the brush the real
            // height.
            tb.Loaded += Box_Loaded;
        }

        private static void Box_Loaded(object sender, RoutedEventArgs e)
        {
            InitDefaultText(sender as ComboBox);
        }

        private static void box_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            InitDefaultText(sender as ComboBox);
        }

        private static void InitDefaultText(ComboBox box)
        {
            // SelectedIndex is -1 when no item is selected, and that is the only case that shows
            // the placeholder.
            if (box.SelectedIndex == -1)
            {
                VisualBrush brush = new VisualBrush();
                brush.TileMode = TileMode.None;
                brush.Opacity = 1d;
                brush.Stretch = Stretch.None;
                brush.AlignmentX = AlignmentX.Left;
                TextBlock visual = new TextBlock()
                {
                    Text = GetDefaultText(box),
                    FontSize = box.FontSize,
                    Foreground = GetDefaultTextForeground(box)
                };
                brush.Visual = visual;
                brush.ViewportUnits = BrushMappingMode.Absolute;
                // The viewport is sized to the measured text width and Stretch is None, so the
                // text keeps its font size and is not scaled to the box. For example, text
                // measuring 50 in a box 24 high gives Rect(8, 0, 50, 24), which starts the text 8
                // units from the left edge.
                double width = MyMeasure.MeasureTextWidth(GetDefaultText(box), box.FontSize, box.FontFamily.ToString());
                brush.Viewport = new Rect(8, 0, width, box.ActualHeight);
                box.Background = brush;
            }
            else
            {
                // Once an item is selected, the placeholder is replaced by a transparent
                // background.
                box.Background = Brushes.Transparent; ;
            }
        }

        

        #region LabelText

        public static readonly DependencyProperty LabelTextProperty =
            DependencyProperty.RegisterAttached("LabelText", typeof(string), typeof(ExComboBox),
                new UIPropertyMetadata(string.Empty));

        public static string GetLabelText(DependencyObject obj)
        {
            return (string) obj.GetValue(LabelTextProperty);
        }

        public static void SetLabelText(DependencyObject obj, string value)
        {
            obj.SetValue(LabelTextProperty, value);
        }
        #endregion

        #region 错误提示

        public static readonly DependencyProperty IsErrorProperty =
            DependencyProperty.RegisterAttached("IsError", typeof(bool), typeof(ExComboBox),
                new UIPropertyMetadata(false));

        public static bool GetIsError(DependencyObject obj)
        {
            return (bool) obj.GetValue(IsErrorProperty);
        }

        public static void SetIsError(DependencyObject obj, bool value)
        {
            obj.SetValue(IsErrorProperty, value);
        }

        #endregion
    }
}
