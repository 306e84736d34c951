// Stand-in for LiveCharts 0.9 (LiveCharts plus LiveCharts.Wpf), which no package registry serves:
// only the members GalneLix calls. The charts keep their values, axes and sections; they draw nothing.

namespace LiveCharts.Charts
{
    /// <summary>
    /// The model behind a chart.
    /// </summary>
    public class ChartCore
    {
        internal ChartCore(IChartView view)
        {
            View = view;
        }

        /// <summary>
        /// The control that shows the chart.
        /// </summary>
        public IChartView View { get; }
    }
}
