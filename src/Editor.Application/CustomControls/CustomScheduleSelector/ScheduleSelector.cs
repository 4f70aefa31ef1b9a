using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Editor.Application.CustomControls.CustomScheduleSelector
{
    /// <summary>
    /// 时段的一格: Value 1 为投放, 0 为不投放
    /// </summary>
    public class ScheduleCell
    {
        public int Value { get; set; }
    }

    /// <summary>
    /// 投放时段选择: 周一至周日(1..7) × 0..23 点, 点击一格切换; ScheduleSource[周, 时] 为数据, 改后调用 Refresh
    /// </summary>
    public class ScheduleSelector : UserControl
    {
        private static readonly string[] WeekNames = { "", "周一", "周二", "周三", "周四", "周五", "周六", "周日" };

        private readonly ToggleButton[,] mButtons = new ToggleButton[8, 24];

        public ScheduleCell[,] ScheduleSource { get; } = new ScheduleCell[8, 24];

        public ScheduleSelector()
        {
            Grid grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
            for (int hour = 0; hour < 24; hour++)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition());
                AddCell(grid, new TextBlock() { Text = hour.ToString(), HorizontalAlignment = HorizontalAlignment.Center }, 0, hour + 1);
            }
            grid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            for (int week = 1; week < 8; week++)
            {
                grid.RowDefinitions.Add(new RowDefinition());
                AddCell(grid, new TextBlock() { Text = WeekNames[week], VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(0, 0, 6, 0) }, week, 0);
                for (int hour = 0; hour < 24; hour++)
                {
                    ScheduleCell cell = new ScheduleCell();
                    ScheduleSource[week, hour] = cell;
                    ToggleButton button = new ToggleButton() { Margin = new Thickness(1), Background = Brushes.White };
                    button.Click += (s, e) =>
                    {
                        cell.Value = button.IsChecked == true ? 1 : 0;
                    };
                    mButtons[week, hour] = button;
                    AddCell(grid, button, week, hour + 1);
                }
            }
            Content = grid;
        }

        /// <summary>
        /// 按数据刷新显示
        /// </summary>
        public void Refresh()
        {
            for (int week = 1; week < 8; week++)
            {
                for (int hour = 0; hour < 24; hour++)
                {
                    mButtons[week, hour].IsChecked = ScheduleSource[week, hour].Value == 1;
                }
            }
        }

        private static void AddCell(Grid aGrid, UIElement aElement, int aRow, int aColumn)
        {
            Grid.SetRow(aElement, aRow);
            Grid.SetColumn(aElement, aColumn);
            aGrid.Children.Add(aElement);
        }
    }
}
