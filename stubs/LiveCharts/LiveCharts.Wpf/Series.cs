// STAND-IN for LiveCharts.Wpf's series: what one series shows (values, title, brushes, labels); the chart that
// holds it draws it again whenever any of these change.
using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using LiveCharts.Configurations;
using LiveCharts.Definitions.Series;

namespace LiveCharts.Wpf
{
    /// <summary>
    /// 序列
    /// </summary>
    public abstract class Series : Control, ISeriesView
    {
        private IChartValues _Values;
        private string _Title;

        /// <summary>
        /// 内容改变(图表重画)
        /// </summary>
        internal event EventHandler Changed;

        public IChartValues Values
        {
            get { return _Values; }
            set
            {
                if (_Values != null)
                {
                    _Values.CollectionChanged -= Values_CollectionChanged;
                }
                _Values = value;
                if (_Values != null)
                {
                    _Values.CollectionChanged += Values_CollectionChanged;
                }
                OnChanged();
            }
        }

        public string Title
        {
            get { return _Title; }
            set { _Title = value; OnChanged(); }
        }

        public Brush Fill { get; set; }

        public Brush Stroke { get; set; }

        public bool DataLabels { get; set; }

        public Func<ChartPoint, string> LabelPoint { get; set; }

        /// <summary>
        /// 取值方式(Mappers), 空时值本身是数字
        /// </summary>
        public object Configuration { get; set; }

        /// <summary>
        /// 第 index 个值
        /// </summary>
        internal double ValueAt(int index)
        {
            IPointMapper aMapper = Configuration as IPointMapper;
            return aMapper != null ? aMapper.GetY(_Values[index], index) : Convert.ToDouble(_Values[index]);
        }

        internal int Count
        {
            get { return _Values == null ? 0 : _Values.Count; }
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            OnChanged();
        }

        private void Values_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnChanged();
        }

        private void OnChanged()
        {
            if (Changed != null)
            {
                Changed(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>
    /// 柱形序列
    /// </summary>
    public class ColumnSeries : Series
    {
    }

    /// <summary>
    /// 折线序列
    /// </summary>
    public class LineSeries : Series
    {
    }

    /// <summary>
    /// 饼图的一块
    /// </summary>
    public class PieSeries : Series
    {
        /// <summary>
        /// 向外移出的距离
        /// </summary>
        public double PushOut { get; set; }

        public PieLabelPosition LabelPosition { get; set; }
    }
}
