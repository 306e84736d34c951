// Stand-in for LiveCharts 0.9 (LiveCharts plus LiveCharts.Wpf), which no package registry serves:
// only the members GalneLix calls. The charts keep their values, axes and sections; they draw nothing.
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using LiveCharts.Wpf.Charts.Base;

namespace LiveCharts.Wpf
{
    /// <summary>
    /// Conversions between the chart's pixels and its values.
    /// </summary>
    public static class ChartExtensions
    {
        /// <summary>
        /// The chart values at a point in the chart's pixels, the plot taking the whole control.
        /// X runs over the limits of AxisX[axisX] (the data's where a limit is NaN); this chart has
        /// no Y axes, so Y runs over the data's Y range whatever axisY is.
        /// </summary>
        public static Point ConvertToChartValues(this Chart chart, Point screenPoint, int axisX, int axisY)
        {
            List<ChartPoint> points = chart.Series.Where(s => s.Values != null).SelectMany(s => s.Values.GetPoints(s)).ToList();
            Axis axis = chart.AxisX.Count > axisX ? chart.AxisX[axisX] : null;
            double minX = Limit(axis?.MinValue ?? double.NaN, points.Select(p => p.X), true);
            double maxX = Limit(axis?.MaxValue ?? double.NaN, points.Select(p => p.X), false);
            double minY = Limit(double.NaN, points.Select(p => p.Y), true);
            double maxY = Limit(double.NaN, points.Select(p => p.Y), false);
            return new Point(
                minX + screenPoint.X / chart.ActualWidth * (maxX - minX),
                maxY - screenPoint.Y / chart.ActualHeight * (maxY - minY));
        }

        /// <summary>
        /// The limit set on the axis, else the data's smallest or largest value, else 0.
        /// </summary>
        private static double Limit(double set, IEnumerable<double> data, bool min)
        {
            if (!double.IsNaN(set))
                return set;
            if (!data.Any())
                return 0;
            return min ? data.Min() : data.Max();
        }
    }
}
