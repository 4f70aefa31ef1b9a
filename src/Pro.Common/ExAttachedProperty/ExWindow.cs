using System.Windows;

namespace Pro.Common.ExAttachedProperty
{
    /// <summary>
    /// 窗体附加属性
    /// </summary>
    public static class ExWindow
    {
        /// <summary>
        /// 是否处于弹窗背后(变灰)
        /// </summary>
        public static readonly DependencyProperty IsBackgroundProperty = DependencyProperty.RegisterAttached(
            "IsBackground", typeof(bool), typeof(ExWindow), new PropertyMetadata(false));

        public static bool GetIsBackground(Window aWindow) { return (bool)aWindow.GetValue(IsBackgroundProperty); }
        public static void SetIsBackground(Window aWindow, bool aValue) { aWindow.SetValue(IsBackgroundProperty, aValue); }

        /// <summary>
        /// 是否允许双击标题栏改变大小
        /// </summary>
        public static readonly DependencyProperty AllowUserResizeProperty = DependencyProperty.RegisterAttached(
            "AllowUserResize", typeof(bool), typeof(ExWindow), new PropertyMetadata(false));

        public static bool GetAllowUserResize(Window aWindow) { return (bool)aWindow.GetValue(AllowUserResizeProperty); }
        public static void SetAllowUserResize(Window aWindow, bool aValue) { aWindow.SetValue(AllowUserResizeProperty, aValue); }
    }
}
