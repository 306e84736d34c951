/*
 * Wraps a LiveCharts line series that binds to its own ChartValuesLine collection. The constructor
 * creates the empty collection and makes the series its own data context. ReDo pushes the bound
 * source value back into Values.
 */
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Data;
using Seltefen;
using System.Windows;
using LiveCharts;
using LiveCharts.Wpf;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per ucLineaB.xaml
    /// </summary>
    public partial class ucLineaB : LineSeries
    {
        public ChartValues<ValueChartLine> ChartValuesLine { get; set; }
        public ucLineaB()
        {
            InitializeComponent();
            this.ChartValuesLine = new ChartValues<ValueChartLine>();
            this.DataContext = this;
        }

        public void ReDo()
        {
            // Updating the target rereads the binding source, so Values picks up a collection that
            // has been replaced or changed.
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
