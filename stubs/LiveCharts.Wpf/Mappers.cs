// Stand-in for LiveCharts 0.9 (LiveCharts plus LiveCharts.Wpf), which no package registry serves:
// only the members GalneLix calls. The charts keep their values, axes and sections; they draw nothing.

namespace LiveCharts.Configurations
{
    /// <summary>
    /// Starts the mappers given to Charting.For.
    /// </summary>
    public static class Mappers
    {
        /// <summary>
        /// A mapper for X,Y points, to be given its X and Y functions.
        /// </summary>
        public static CartesianMapper<T> Xy<T>()
        {
            return new CartesianMapper<T>();
        }
    }
}
