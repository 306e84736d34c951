// Stand-in for LiveCharts 0.9 (LiveCharts plus LiveCharts.Wpf), which no package registry serves:
// only the members GalneLix calls. The charts keep their values, axes and sections; they draw nothing.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LiveCharts.Configurations;
using LiveCharts.Definitions.Series;

namespace LiveCharts
{
    /// <summary>
    /// The values of a series: a collection that tells its changes, mapped to points by the mapper
    /// registered for T with Charting.For.
    /// </summary>
    public class ChartValues<T> : ObservableCollection<T>, IChartValues
    {
        /// <summary>
        /// Each value becomes a point through the mapper registered for T; with none registered
        /// the values cannot be placed and an InvalidOperationException is thrown.
        /// </summary>
        public IEnumerable<ChartPoint> GetPoints(ISeriesView series)
        {
            CartesianMapper<T> mapper = Charting.GetMapper<T>();
            if (mapper == null)
                throw new InvalidOperationException("No mapper for " + typeof(T).Name + ": register one with Charting.For<" + typeof(T).Name + ">");
            List<ChartPoint> points = new List<ChartPoint>();
            foreach (T value in this)
                points.Add(new ChartPoint(mapper.GetX(value), mapper.GetY(value)));
            return points;
        }
    }
}
