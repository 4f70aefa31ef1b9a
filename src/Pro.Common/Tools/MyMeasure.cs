using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace Pro.Common.Tools
{
    /// <summary>
    /// 文字测量
    /// </summary>
    public static class MyMeasure
    {
        /// <summary>
        /// 文字的显示宽度
        /// </summary>
        public static double MeasureTextWidth(string text, double fontSize, string fontFamily)
        {
            FormattedText aText = new FormattedText(text ?? "", CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                new Typeface(fontFamily), fontSize, Brushes.Black, 1.0);
            return aText.WidthIncludingTrailingWhitespace;
        }
    }
}
