// STAND-IN for LiveCharts' chart values: an observable list of the values one series shows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace LiveCharts
{
    /// <summary>
    /// 一个序列的值
    /// </summary>
    public interface IChartValues : IList, INotifyCollectionChanged
    {
        void AddRange(IEnumerable<object> values);
    }

    /// <summary>
    /// 序列的值(数字或经 Mappers 取值的对象)
    /// </summary>
    public class ChartValues<T> : ObservableCollection<T>, IChartValues
    {
        public ChartValues()
        {
        }

        public ChartValues(IEnumerable<T> values) : base(values)
        {
        }

        public void AddRange(IEnumerable<object> values)
        {
            foreach (object aValue in values)
            {
                Add(ToValue(aValue));
            }
        }

        int IList.Add(object value)
        {
            Add(ToValue(value));
            return Count - 1;
        }

        private static T ToValue(object aValue)
        {
            return aValue is T ? (T)aValue : (T)Convert.ChangeType(aValue, typeof(T));
        }
    }

    public static class ChartValuesExtensions
    {
        public static ChartValues<T> AsChartValues<T>(this IEnumerable<T> values)
        {
            return new ChartValues<T>(values);
        }
    }

    /// <summary>
    /// 图上的一个点: 值, 所在的图和序列
    /// </summary>
    public class ChartPoint
    {
        public double X { get; set; }

        public double Y { get; set; }

        public object ChartView { get; set; }

        public Definitions.Series.ISeriesView SeriesView { get; set; }
    }

    public enum LegendLocation
    {
        None,
        Top,
        Bottom,
        Left,
        Right
    }

    public enum PieLabelPosition
    {
        InsideSlice,
        OutsideSlice
    }
}

namespace LiveCharts.Definitions.Series
{
    /// <summary>
    /// 序列
    /// </summary>
    public interface ISeriesView
    {
        string Title { get; set; }

        IChartValues Values { get; set; }
    }
}
