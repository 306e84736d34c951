// Stand-in for LiveCharts 0.9 (LiveCharts plus LiveCharts.Wpf), which no package registry serves:
// only the members GalneLix calls. The charts keep their values, axes and sections; they draw nothing.
using System;
using System.Collections.Generic;
using LiveCharts.Configurations;

namespace LiveCharts
{
    /// <summary>
    /// The mappers used for every chart, one a value type.
    /// </summary>
    public static class Charting
    {
        private static readonly Dictionary<Type, object> mappers = new Dictionary<Type, object>();

        /// <summary>
        /// Registers config (a mapper from Mappers.Xy) for the values of type T; a later call for
        /// the same type replaces it.
        /// </summary>
        public static void For<T>(object config, SeriesOrientation orientation)
        {
            lock (mappers)
                mappers[typeof(T)] = config;
        }

        internal static CartesianMapper<T> GetMapper<T>()
        {
            lock (mappers)
                return mappers.TryGetValue(typeof(T), out object config) ? (CartesianMapper<T>)config : null;
        }
    }
}
