/*
 * Wraps a LiveCharts scatter series that binds to its own ChartValuesPoints collection, with a
 * write-only Icon setter that can change the point shape. Erase is overridden to remove each
 * point's view, and optionally the series itself, from the chart. ReDo refreshes Values from its
 * binding.
 */
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using Seltefen;
using System.Windows;
using LiveCharts;
using LiveCharts.Wpf;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per ucPointSeries.xaml
    /// </summary>
    public partial class ucPointSeries : ScatterSeries
    {
        public ChartValues<ValueChartLine> ChartValuesPoints { get; set; }

        public string Icon
        {
            set
            {
                // Only the exact string "Star" changes PointGeometry. Any other value, including
                // the empty string set in the constructor, leaves the current shape unchanged.
                if (value == "Star")
                {
                    PointGeometry = Geometry.Parse("M 20,0 L 24.49027977,13.81966011 39.02113033,13.81966011 27.26542528,22.36067977 31.75570505,36.18033989 20,27.63932023 8.24429495,36.18033989 12.73457472,22.36067977 0.97886967,13.81966011 15.50972023,13.81966011 Z");
                }
            }
        }

        public override void Erase(bool removeFromView = true)
        {
            // With no Values, the method returns at once and the series stays in the chart view,
            // whatever removeFromView says.
            if (Values == null) return;

            var points = Values.GetPoints(this);
            if (points != null)
            {
                foreach (var chartPoint in points)
                {
                    // Points with no view have nothing to remove from the chart.
                    if (chartPoint.View != null)
                        chartPoint.View.RemoveFromView(Model.Chart);
                }
            }

            // Passing false clears the point visuals but keeps the series in the chart view.
            if (removeFromView)
                Model.Chart.View.RemoveFromView(this);
        }

        public ucPointSeries()
        {
            InitializeComponent();
            this.ChartValuesPoints = new ChartValues<ValueChartLine>();
            this.Icon = string.Empty;
            // Using itself as data context lets the XAML bind to ChartValuesPoints by name.
            this.DataContext = this;
        }

        public void ReDo()
        {
            BindingOperations.GetBindingExpressionBase(this, ValuesProperty).UpdateTarget();
            var binding = GetBindingExpression(ValuesProperty);
            binding?.UpdateTarget();
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
