// Stand-in for LiveCharts 0.9 (LiveCharts plus LiveCharts.Wpf), which no package registry serves:
// only the members GalneLix calls. The charts keep their values, axes and sections; they draw nothing.
using System.Collections.Generic;
using LiveCharts.Definitions.Series;

namespace LiveCharts
{
    /// <summary>
    /// The values of a series.
    /// </summary>
    public interface IChartValues
    {
        /// <summary>
        /// The values as chart points of the series.
        /// </summary>
        IEnumerable<ChartPoint> GetPoints(ISeriesView series);
    }
}
