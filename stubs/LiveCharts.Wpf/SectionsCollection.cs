// Stand-in for LiveCharts 0.9 (LiveCharts plus LiveCharts.Wpf), which no package registry serves:
// only the members GalneLix calls. The charts keep their values, axes and sections; they draw nothing.
using System.Collections.ObjectModel;

namespace LiveCharts.Wpf
{
    /// <summary>
    /// The sections marked on an axis.
    /// </summary>
    public class SectionsCollection : ObservableCollection<AxisSection>
    {
    }
}
