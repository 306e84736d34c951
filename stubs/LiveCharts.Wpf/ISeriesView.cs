// Stand-in for LiveCharts 0.9 (LiveCharts plus LiveCharts.Wpf), which no package registry serves:
// only the members GalneLix calls. The charts keep their values, axes and sections; they draw nothing.

namespace LiveCharts.Definitions.Series
{
    /// <summary>
    /// A series shown on a chart.
    /// </summary>
    public interface ISeriesView
    {
        IChartValues Values { get; set; }
    }
}
