using System.Windows;
using Report.ExControls.Controls.Date;

namespace Editor.Application.MainWindow
{
    /// <summary>
    /// 报告时段的类型: 不显示报告 / 自定义时段
    /// </summary>
    public enum DateFilterType
    {
        cNone,
        cCustom
    }

    /// <summary>
    /// 列表的报告时段: 选定时段后显示报告列(SelectedDateType 为 cCustom), 关闭后不显示(cNone)
    /// </summary>
    public class ReportDateFrame : CalendarFrame
    {
        private RoutedEventHandler mChanged;

        public ReportDateFrame()
        {
            base.SelectedDateChanged += (s, e) =>
            {
                SelectedDateType = DateFilterType.cCustom;
                mChanged?.Invoke(this, e);
            };
        }

        /// <summary>
        /// 选定时段或关闭报告
        /// </summary>
        public new event RoutedEventHandler SelectedDateChanged
        {
            add { mChanged += value; }
            remove { mChanged -= value; }
        }

        public DateFilterType SelectedDateType { get; private set; } = DateFilterType.cNone;

        /// <summary>
        /// 关闭报告
        /// </summary>
        public void Close()
        {
            SelectedDateType = DateFilterType.cNone;
            mChanged?.Invoke(this, new RoutedEventArgs());
        }
    }
}
