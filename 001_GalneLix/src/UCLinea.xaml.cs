/*
 * A line series that is its own binding context and carries a per-line value holder, with ReDo
 * pushing the current Values binding source back into the series.
 */
using System.Windows;
using System.Windows.Data;
using LiveCharts.Wpf;

namespace GalneLix
{
    public partial class ucLinea : LineSeries
    {
        public string Name { get; set; }
        public string ParamName { get; set; }
        public ucLineBase MChartValues { get; set; }

        public double Offset;

        public bool Selected { get; set; }

        public ucLinea()
        {
            InitializeComponent();

            MChartValues = new ucLineBase();
            MChartValues.Visible = Visibility.Visible;

            // With the series as its own DataContext, XAML bindings resolve against this object's
            // properties.
            DataContext = this;
        }


        public void ReDo()
        {
            // Both lookups address the Values dependency property; UpdateTarget re-reads the bound
            // source so that changed data is redrawn.
            var bindingExpression = BindingOperations.GetBindingExpressionBase(this, LineSeries.ValuesProperty);
            bindingExpression.UpdateTarget();
            bindingExpression = this.GetBindingExpression(Series.ValuesProperty);
            bindingExpression?.UpdateTarget();
        }
    }
}
