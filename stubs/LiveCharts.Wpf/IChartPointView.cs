// Stand-in for LiveCharts 0.9 (LiveCharts plus LiveCharts.Wpf), which no package registry serves:
// only the members GalneLix calls. The charts keep their values, axes and sections; they draw nothing.
using LiveCharts.Charts;

namespace LiveCharts
{
    /// <summary>
    /// The shape drawn for a chart point.
    /// </summary>
    public interface IChartPointView
    {
        void RemoveFromView(ChartCore chart);
    }
}
