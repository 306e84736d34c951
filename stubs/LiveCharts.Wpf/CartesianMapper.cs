// Stand-in for LiveCharts 0.9 (LiveCharts plus LiveCharts.Wpf), which no package registry serves:
// only the members GalneLix calls. The charts keep their values, axes and sections; they draw nothing.
using System;

namespace LiveCharts.Configurations
{
    /// <summary>
    /// Maps a value of type T to the X and Y of its chart point.
    /// </summary>
    public class CartesianMapper<T>
    {
        private Func<T, double> x;
        private Func<T, double> y;

        public CartesianMapper<T> X(Func<T, double> predicate)
        {
            x = predicate;
            return this;
        }

        public CartesianMapper<T> Y(Func<T, double> predicate)
        {
            y = predicate;
            return this;
        }

        internal double GetX(T value)
        {
            return x(value);
        }

        internal double GetY(T value)
        {
            return y(value);
        }
    }
}
