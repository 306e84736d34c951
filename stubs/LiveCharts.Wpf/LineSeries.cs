// Stand-in for LiveCharts 0.9 (LiveCharts plus LiveCharts.Wpf), which no package registry serves:
// only the members GalneLix calls. The charts keep their values, axes and sections; they draw nothing.

namespace LiveCharts.Wpf
{
    /// <summary>
    /// A series drawn as a line through its points.
    /// </summary>
    public class LineSeries : Series
    {
        /// <summary>
        /// 0 joins the points with straight segments, 1 with the smoothest curve.
        /// </summary>
        public double LineSmoothness { get; set; }
    }
}
