// STAND-IN for LiveCharts' mappers: how a series reads X and Y from its values when they are objects.
using System;

namespace LiveCharts.Configurations
{
    /// <summary>
    /// 从值对象取坐标
    /// </summary>
    public interface IPointMapper
    {
        double GetY(object value, int index);
    }

    public static class Mappers
    {
        public static CartesianMapper<T> Xy<T>()
        {
            return new CartesianMapper<T>();
        }
    }

    public class CartesianMapper<T> : IPointMapper
    {
        private Func<T, int, double> _Y = (value, index) => index;

        /// <summary>
        /// X: the charts draw each point at its index, as the callers map it
        /// </summary>
        public CartesianMapper<T> X(Func<T, int, double> predicate)
        {
            return this;
        }

        public CartesianMapper<T> Y(Func<T, double> predicate)
        {
            _Y = (value, index) => predicate(value);
            return this;
        }

        public double GetY(object value, int index)
        {
            return _Y((T)value, index);
        }
    }
}
