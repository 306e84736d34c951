// Stand-in for LiveCharts 0.9 (LiveCharts plus LiveCharts.Wpf), which no package registry serves:
// only the members GalneLix calls. The charts keep their values, axes and sections; they draw nothing.
using LiveCharts.Charts;

namespace LiveCharts
{
    /// <summary>
    /// The model behind a series: the chart it is on.
    /// </summary>
    public class SeriesAlgorithm
    {
        /// <summary>
        /// The chart whose Series hold the series; null while it is on none.
        /// </summary>
        public ChartCore Chart { get; internal set; }
    }
}
