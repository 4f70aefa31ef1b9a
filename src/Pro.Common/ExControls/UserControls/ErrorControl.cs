using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Pro.ExControls.UserControls
{
    /// <summary>
    /// 编辑面板的错误列表: 一条一行, 没有错误时隐藏
    /// </summary>
    public class ErrorControl : ItemsControl
    {
        private List<string> _ErrorSource;

        public ErrorControl()
        {
            Foreground = Brushes.Red;
            Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// 错误信息
        /// </summary>
        public List<string> ErrorSource
        {
            get { return _ErrorSource; }
            set
            {
                _ErrorSource = value;
                ItemsSource = value;
                Visibility = value != null && value.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
            }
        }
    }
}
