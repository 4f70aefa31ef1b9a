/*
 * Converts a bound value to a visibility for tree view items: a boolean true shows the element,
 * and false, null or any value of another type hides it. Hidden is used rather than Collapsed, so
 * the hidden element keeps its layout space, and conversion back is not supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Pro.Common;
using Editor.Domain.Common;

namespace Editor.Application.CustomControls.CustomTreeView.Converter
{
    /// <summary>
    /// 树视图
    /// </summary>
    public class TreeViewItemHasChildToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
          object parameter, CultureInfo culture)
        {
            try
            {
                // The type is compared exactly, so only a boxed bool can make the element visible.
                if(value != null
                    && value.GetType() == typeof(bool))
                {
                    if((bool)value == true)
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Hidden;
                    }
                }
                else
                {
                    return Visibility.Hidden;
                }
            }
            catch(Exception e)
            {
                LogHelper.Instance().Print.Error(e);
                // The error is logged and then rethrown to the binding.
                throw e;
            }
        }

        public object ConvertBack(object value, Type targetType,
          object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
