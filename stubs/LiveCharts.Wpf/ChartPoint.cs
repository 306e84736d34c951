// Stand-in for LiveCharts 0.9 (LiveCharts plus LiveCharts.Wpf), which no package registry serves:
// only the members GalneLix calls. The charts keep their values, axes and sections; they draw nothing.

namespace LiveCharts
{
    /// <summary>
    /// A value of a series placed on the chart.
    /// </summary>
    public class ChartPoint
    {
        internal ChartPoint(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; }

        public double Y { get; }

        /// <summary>
        /// The shape drawn for the point: none, as nothing is drawn.
        /// </summary>
        public IChartPointView View { get; }
    }
}
