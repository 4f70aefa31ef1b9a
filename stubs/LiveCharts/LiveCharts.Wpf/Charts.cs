// STAND-IN for LiveCharts.Wpf's charts: they hold their series and axes and draw them plainly in OnRender
// (no animation, zoom or tooltips per point); the animation settings are kept as set.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace LiveCharts.Wpf
{
    /// <summary>
    /// 图表基类
    /// </summary>
    public abstract class Chart : Control
    {
        private static readonly Brush[] Palette =
        {
            Brushes.SteelBlue, Brushes.IndianRed, Brushes.SeaGreen, Brushes.Goldenrod, Brushes.MediumPurple, Brushes.Gray
        };

        private readonly List<Series> _Hooked = new List<Series>();

        protected Chart()
        {
            Series = new ObservableCollection<Series>();
            Series.CollectionChanged += (sender, e) =>
            {
                foreach (Series aSeries in _Hooked)
                {
                    aSeries.Changed -= Redraw;
                }
                _Hooked.Clear();
                _Hooked.AddRange(Series);
                foreach (Series aSeries in _Hooked)
                {
                    aSeries.Changed += Redraw;
                }
                InvalidateVisual();
            };
        }

        public ObservableCollection<Series> Series { get; private set; }

        public LegendLocation LegendLocation { get; set; }

        public TimeSpan AnimationsSpeed { get; set; }

        public double ZoomingSpeed { get; set; }

        public bool DisableAnimations { get; set; }

        internal void Redraw(object sender, EventArgs e)
        {
            InvalidateVisual();
        }

        /// <summary>
        /// 可见且有值的序列
        /// </summary>
        protected List<Series> VisibleSeries
        {
            get { return Series.Where(s => s.Visibility == Visibility.Visible && s.Count > 0).ToList(); }
        }

        protected Brush FillOf(Series aSeries)
        {
            return aSeries.Fill ?? aSeries.Stroke ?? Palette[Series.IndexOf(aSeries) % Palette.Length];
        }

        protected FormattedText Text(string aText, Brush aBrush = null)
        {
            return new FormattedText(aText ?? "", CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                new Typeface(FontFamily, FontStyle, FontWeight, FontStretch), FontSize, aBrush ?? Foreground,
                VisualTreeHelper.GetDpi(this).PixelsPerDip);
        }

        /// <summary>
        /// 画图例, 返回图例占去的高度
        /// </summary>
        protected double DrawLegend(DrawingContext dc, List<Series> aSeries)
        {
            if (LegendLocation == LegendLocation.None || aSeries.Count == 0)
            {
                return 0;
            }
            double aHeight = Text("图").Height + 6;
            double aY = LegendLocation == LegendLocation.Bottom ? ActualHeight - aHeight : 0;
            double aX = 8;
            foreach (Series s in aSeries)
            {
                dc.DrawRectangle(FillOf(s), null, new Rect(aX, aY + aHeight / 2 - 5, 10, 10));
                FormattedText aTitle = Text(s.Title);
                dc.DrawText(aTitle, new Point(aX + 14, aY + 3));
                aX += aTitle.Width + 30;
            }
            return aHeight;
        }

        protected override void OnRender(DrawingContext dc)
        {
            // 背景: 整个区域可点击, 提示(ToolTip)可显示
            dc.DrawRectangle(Background ?? Brushes.Transparent, null, new Rect(0, 0, ActualWidth, ActualHeight));
            if (ActualWidth > 40 && ActualHeight > 40)
            {
                Draw(dc, VisibleSeries);
            }
        }

        protected abstract void Draw(DrawingContext dc, List<Series> aSeries);
    }

    /// <summary>
    /// 直角坐标图: 柱形与折线
    /// </summary>
    public class CartesianChart : Chart
    {
        private ObservableCollection<Axis> _AxisX;
        private ObservableCollection<Axis> _AxisY;

        public CartesianChart()
        {
            AxisX = new ObservableCollection<Axis>();
            AxisY = new ObservableCollection<Axis>();
        }

        public ObservableCollection<Axis> AxisX
        {
            get { return _AxisX; }
            set { _AxisX = Hook(value); }
        }

        public ObservableCollection<Axis> AxisY
        {
            get { return _AxisY; }
            set { _AxisY = Hook(value); }
        }

        /// <summary>
        /// 坐标轴改变时重画
        /// </summary>
        private ObservableCollection<Axis> Hook(ObservableCollection<Axis> aAxes)
        {
            foreach (Axis aAxis in aAxes)
            {
                aAxis.Changed += Redraw;
            }
            aAxes.CollectionChanged += (sender, e) =>
            {
                if (e.NewItems != null)
                {
                    foreach (Axis aAxis in e.NewItems)
                    {
                        aAxis.Changed += Redraw;
                    }
                }
                InvalidateVisual();
            };
            InvalidateVisual();
            return aAxes;
        }

        protected override void Draw(DrawingContext dc, List<Series> aSeries)
        {
            double aLegend = DrawLegend(dc, aSeries);
            double aTop = (LegendLocation == LegendLocation.Bottom ? 0 : aLegend) + 10;
            double aBottom = ActualHeight - (LegendLocation == LegendLocation.Bottom ? aLegend : 0) - 24;
            double aLeft = 60, aRight = ActualWidth - 10;
            int aCount = aSeries.Count == 0 ? 0 : aSeries.Max(s => s.Count);
            if (aCount == 0 || aBottom - aTop < 10)
            {
                return;
            }
            double aMax = 0;
            foreach (Series s in aSeries)
            {
                for (int i = 0; i < s.Count; i++)
                {
                    aMax = Math.Max(aMax, s.ValueAt(i));
                }
            }
            if (aMax <= 0)
            {
                aMax = 1;
            }

            // Y 轴: 0, 一半, 最大值
            Pen aGrid = new Pen(Brushes.LightGray, 1);
            Func<double, string> aFormat = AxisY.Count > 0 && AxisY[0].LabelFormatter != null ? AxisY[0].LabelFormatter : v => v.ToString("N0");
            for (int k = 0; k <= 2; k++)
            {
                double aY = aBottom - (aBottom - aTop) * k / 2;
                dc.DrawLine(aGrid, new Point(aLeft, aY), new Point(aRight, aY));
                FormattedText aLabel = Text(aFormat(aMax * k / 2));
                dc.DrawText(aLabel, new Point(aLeft - aLabel.Width - 4, aY - aLabel.Height / 2));
            }

            double aSlot = (aRight - aLeft) / aCount;
            List<Series> aColumns = aSeries.Where(s => s is ColumnSeries).ToList();
            double aBarWidth = aSlot * 0.8 / Math.Max(1, aColumns.Count);
            for (int c = 0; c < aColumns.Count; c++)
            {
                for (int i = 0; i < aColumns[c].Count; i++)
                {
                    double aHeight = (aBottom - aTop) * Math.Max(0, aColumns[c].ValueAt(i)) / aMax;
                    dc.DrawRectangle(FillOf(aColumns[c]), null,
                        new Rect(aLeft + i * aSlot + aSlot * 0.1 + c * aBarWidth, aBottom - aHeight, aBarWidth, aHeight));
                }
            }
            foreach (Series s in aSeries.Where(s => s is LineSeries))
            {
                Pen aPen = new Pen(s.Stroke ?? FillOf(s), 2);
                Point? aLast = null;
                for (int i = 0; i < s.Count; i++)
                {
                    Point aPoint = new Point(aLeft + (i + 0.5) * aSlot, aBottom - (aBottom - aTop) * Math.Max(0, s.ValueAt(i)) / aMax);
                    if (aLast != null)
                    {
                        dc.DrawLine(aPen, aLast.Value, aPoint);
                    }
                    dc.DrawEllipse(aPen.Brush, null, aPoint, 3, 3);
                    aLast = aPoint;
                }
            }

            // X 轴标签, 每 Step 个一个
            Axis aAxisX = AxisX.Count > 0 ? AxisX[0] : null;
            if (aAxisX == null || aAxisX.Labels == null)
            {
                return;
            }
            int aStep = aAxisX.Separator != null && aAxisX.Separator.Step >= 1 ? (int)aAxisX.Separator.Step : 1;
            for (int i = 0; i < aCount && i < aAxisX.Labels.Count; i += aStep)
            {
                FormattedText aLabel = Text(aAxisX.Labels[i]);
                Point aAt = new Point(aLeft + (i + 0.5) * aSlot, aBottom + 4);
                dc.PushTransform(new RotateTransform(aAxisX.LabelsRotation, aAt.X, aAt.Y));
                dc.DrawText(aLabel, new Point(aAt.X - (aAxisX.LabelsRotation == 0 ? aLabel.Width / 2 : 0), aAt.Y));
                dc.Pop();
            }
        }
    }

    /// <summary>
    /// 饼图: 每个序列一块, 大小为其值之和
    /// </summary>
    public class PieChart : Chart
    {
        /// <summary>
        /// 内半径(环形图)
        /// </summary>
        public double InnerRadius { get; set; }

        protected override void Draw(DrawingContext dc, List<Series> aSeries)
        {
            double aLegend = DrawLegend(dc, aSeries);
            List<double> aValues = aSeries.Select(s => Enumerable.Range(0, s.Count).Sum(i => Math.Max(0, s.ValueAt(i)))).ToList();
            double aTotal = aValues.Sum();
            if (aTotal <= 0)
            {
                return;
            }
            double aTop = LegendLocation == LegendLocation.Bottom ? 0 : aLegend;
            Point aCenter = new Point(ActualWidth / 2, aTop + (ActualHeight - aLegend) / 2);
            double aRadius = Math.Min(ActualWidth, ActualHeight - aLegend) / 2 - 24;
            if (aRadius < 5)
            {
                return;
            }

            double aAngle = -90;
            for (int k = 0; k < aSeries.Count; k++)
            {
                double aSweep = 360 * aValues[k] / aTotal;
                double aMiddle = (aAngle + aSweep / 2) * Math.PI / 180;
                PieSeries aPie = aSeries[k] as PieSeries;
                double aPush = aPie != null ? aPie.PushOut : 0;
                Vector aOut = new Vector(Math.Cos(aMiddle), Math.Sin(aMiddle));
                Point aAt = aCenter + aOut * aPush;
                if (aSweep >= 359.99)
                {
                    dc.DrawEllipse(FillOf(aSeries[k]), null, aAt, aRadius, aRadius);
                }
                else if (aSweep > 0)
                {
                    dc.DrawGeometry(FillOf(aSeries[k]), new Pen(Brushes.White, 1), Slice(aAt, aRadius, aAngle, aSweep));
                }
                if (aSeries[k].DataLabels && aSweep > 0)
                {
                    ChartPoint aPoint = new ChartPoint { Y = aValues[k], ChartView = this, SeriesView = aSeries[k] };
                    FormattedText aLabel = Text(aSeries[k].LabelPoint != null ? aSeries[k].LabelPoint(aPoint) : aValues[k].ToString(), aSeries[k].Foreground);
                    bool aOutside = aPie != null && aPie.LabelPosition == PieLabelPosition.OutsideSlice;
                    Point aText = aAt + aOut * (aOutside ? aRadius + 12 : aRadius * 0.65);
                    dc.DrawText(aLabel, new Point(aText.X - aLabel.Width / 2, aText.Y - aLabel.Height / 2));
                }
                aAngle += aSweep;
            }
            if (InnerRadius > 0)
            {
                dc.DrawEllipse(Background ?? Brushes.White, null, aCenter, Math.Min(InnerRadius, aRadius / 2), Math.Min(InnerRadius, aRadius / 2));
            }
        }

        private static Geometry Slice(Point aCenter, double aRadius, double aStart, double aSweep)
        {
            Func<double, Point> aOnCircle = a => new Point(aCenter.X + aRadius * Math.Cos(a * Math.PI / 180), aCenter.Y + aRadius * Math.Sin(a * Math.PI / 180));
            PathFigure aFigure = new PathFigure { StartPoint = aCenter, IsClosed = true };
            aFigure.Segments.Add(new LineSegment(aOnCircle(aStart), true));
            aFigure.Segments.Add(new ArcSegment(aOnCircle(aStart + aSweep), new Size(aRadius, aRadius), 0, aSweep > 180, SweepDirection.Clockwise, true));
            return new PathGeometry(new[] { aFigure });
        }
    }
}
