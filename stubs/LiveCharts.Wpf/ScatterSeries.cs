// Stand-in for LiveCharts 0.9 (LiveCharts plus LiveCharts.Wpf), which no package registry serves:
// only the members GalneLix calls. The charts keep their values, axes and sections; they draw nothing.

namespace LiveCharts.Wpf
{
    /// <summary>
    /// A series drawn as separate points.
    /// </summary>
    public class ScatterSeries : Series
    {
    }
}
