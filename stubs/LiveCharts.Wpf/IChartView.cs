// Stand-in for LiveCharts 0.9 (LiveCharts plus LiveCharts.Wpf), which no package registry serves:
// only the members GalneLix calls. The charts keep their values, axes and sections; they draw nothing.

namespace LiveCharts
{
    /// <summary>
    /// The control that shows a chart.
    /// </summary>
    public interface IChartView
    {
        /// <summary>
        /// Takes a drawn element off the chart.
        /// </summary>
        void RemoveFromView(object element);
    }
}
