// Stand-in for LiveCharts 0.9 (LiveCharts plus LiveCharts.Wpf), which no package registry serves:
// only the members GalneLix calls. The charts keep their values, axes and sections; they draw nothing.

namespace LiveCharts
{
    /// <summary>
    /// The axes a chart lets the user zoom.
    /// </summary>
    public enum ZoomingOptions
    {
        None,
        X
    }
}
