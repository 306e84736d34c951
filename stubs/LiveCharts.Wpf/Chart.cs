// Stand-in for LiveCharts 0.9 (LiveCharts plus LiveCharts.Wpf), which no package registry serves:
// only the members GalneLix calls. The charts keep their values, axes and sections; they draw nothing.
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using LiveCharts.Charts;

namespace LiveCharts.Wpf.Charts.Base
{
    /// <summary>
    /// A chart: its series and its X axes. Nothing is drawn. The series are also its visual
    /// children, so that a walk of the visual tree finds them.
    /// </summary>
    public abstract class Chart : Control, IChartView
    {
        private readonly LogicalChildren children;
        private readonly List<Visual> visualSeries = new List<Visual>();
        private SeriesCollection series;
        private AxesCollection axisX;

        protected Chart()
        {
            Core = new ChartCore(this);
            children = new LogicalChildren(
                x => { AddLogicalChild(x); if (x is Series s) { s.Model.Chart = Core; visualSeries.Add(s); AddVisualChild(s); } },
                x => { RemoveLogicalChild(x); if (x is Series s) { s.Model.Chart = null; visualSeries.Remove(s); RemoveVisualChild(s); } });
            Series = new SeriesCollection();
            AxisX = new AxesCollection();
        }

        internal ChartCore Core { get; }

        public SeriesCollection Series
        {
            get { return series; }
            set
            {
                if (series != null)
                    series.CollectionChanged -= OnHeldChanged;
                series = value;
                if (series != null)
                    series.CollectionChanged += OnHeldChanged;
                UpdateChildren();
            }
        }

        public AxesCollection AxisX
        {
            get { return axisX; }
            set
            {
                if (axisX != null)
                    axisX.CollectionChanged -= OnHeldChanged;
                axisX = value;
                if (axisX != null)
                    axisX.CollectionChanged += OnHeldChanged;
                UpdateChildren();
            }
        }

        public bool DisableAnimations { get; set; }

        public bool Hoverable { get; set; }

        public object DataTooltip { get; set; }

        public ZoomingOptions Zoom { get; set; }

        /// <summary>
        /// Takes a drawn element off the chart: nothing is drawn, so there is nothing to take off.
        /// </summary>
        public void RemoveFromView(object element)
        {
        }

        protected override IEnumerator LogicalChildren
        {
            get { return children.GetEnumerator(); }
        }

        protected override int VisualChildrenCount
        {
            get { return base.VisualChildrenCount + visualSeries.Count; }
        }

        protected override Visual GetVisualChild(int index)
        {
            int own = base.VisualChildrenCount;
            return index < own ? base.GetVisualChild(index) : visualSeries[index - own];
        }

        private void OnHeldChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateChildren();
        }

        private void UpdateChildren()
        {
            children.Update((series ?? Enumerable.Empty<object>()).Cast<object>().Concat((axisX ?? Enumerable.Empty<object>()).Cast<object>()));
        }
    }
}
