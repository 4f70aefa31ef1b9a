/*
 * Defines an attached FilterVisible property of type Visibility that defaults to Visible. It has
 * no change callback, so it only holds a value for styles or bindings to read.
 */
using Report.Model.Common;
using System.Windows;

namespace Report.ExControls.AttachedProperty
{
    public class FilterAttach
    {
        public static readonly DependencyProperty FilterVisibleProperty =
  DependencyProperty.RegisterAttached("FilterVisible", typeof(Visibility), typeof(FilterAttach),
      new UIPropertyMetadata(Visibility.Visible));

        public static Visibility GetFilterVisible(DependencyObject obj)
        {
            return (Visibility)obj.GetValue(FilterVisibleProperty);
        }

        public static void SetFilterVisible(DependencyObject obj, Visibility value)
        {
            obj.SetValue(FilterVisibleProperty, value);
        }
    }
}
