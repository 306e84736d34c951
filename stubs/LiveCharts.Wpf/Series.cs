// Stand-in for LiveCharts 0.9 (LiveCharts plus LiveCharts.Wpf), which no package registry serves:
// only the members GalneLix calls. The charts keep their values, axes and sections; they draw nothing.
using System.Windows;
using System.Windows.Media;
using LiveCharts.Definitions.Series;

namespace LiveCharts.Wpf
{
    /// <summary>
    /// A series of a chart: its values and how they look.
    /// </summary>
    public abstract class Series : FrameworkElement, ISeriesView
    {
        public static readonly DependencyProperty ValuesProperty = DependencyProperty.Register(
            nameof(Values), typeof(IChartValues), typeof(Series));

        protected Series()
        {
            Model = new SeriesAlgorithm();
        }

        public IChartValues Values
        {
            get { return (IChartValues)GetValue(ValuesProperty); }
            set { SetValue(ValuesProperty, value); }
        }

        public string Title { get; set; }

        public Brush Stroke { get; set; }

        public Brush Fill { get; set; }

        /// <summary>
        /// The shape of each point; null draws none.
        /// </summary>
        public Geometry PointGeometry { get; set; }

        /// <summary>
        /// The series' place in the chart that holds it.
        /// </summary>
        public SeriesAlgorithm Model { get; }

        /// <summary>
        /// Takes what the series drew off its chart, and with removeFromView the series itself.
        /// </summary>
        public virtual void Erase(bool removeFromView = true)
        {
            if (removeFromView && Model.Chart != null)
                Model.Chart.View.RemoveFromView(this);
        }
    }
}
