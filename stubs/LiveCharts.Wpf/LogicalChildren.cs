// Stand-in for LiveCharts 0.9 (LiveCharts plus LiveCharts.Wpf), which no package registry serves:
// only the members GalneLix calls. The charts keep their values, axes and sections; they draw nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace LiveCharts.Wpf
{
    /// <summary>
    /// The elements a chart or an axis holds (series, axes, separator, sections), kept as its
    /// logical children so that their bindings see its DataContext.
    /// </summary>
    internal class LogicalChildren
    {
        private readonly List<object> items = new List<object>();
        private readonly Action<object> add;
        private readonly Action<object> remove;

        public LogicalChildren(Action<object> add, Action<object> remove)
        {
            this.add = add;
            this.remove = remove;
        }

        /// <summary>
        /// Makes the children the elements now held: the ones gone are removed, the new ones added.
        /// </summary>
        public void Update(IEnumerable<object> now)
        {
            List<object> held = now.Where(x => x != null).Distinct().ToList();
            foreach (object gone in items.Except(held).ToList())
            {
                items.Remove(gone);
                remove(gone);
            }
            foreach (object added in held.Except(items).ToList())
            {
                items.Add(added);
                add(added);
            }
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }
}
