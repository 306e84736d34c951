// Stand-in for LiveCharts 0.9 (LiveCharts plus LiveCharts.Wpf), which no package registry serves:
// only the members GalneLix calls. The charts keep their values, axes and sections; they draw nothing.
using System.Windows;

namespace LiveCharts.Wpf
{
    /// <summary>
    /// The separator lines of an axis.
    /// </summary>
    public class Separator : FrameworkElement
    {
        /// <summary>
        /// The distance between two separators, in axis values; NaN (the default) leaves it to the
        /// chart.
        /// </summary>
        public static readonly DependencyProperty StepProperty = DependencyProperty.Register(
            nameof(Step), typeof(double), typeof(Separator), new PropertyMetadata(double.NaN));

        public double Step
        {
            get { return (double)GetValue(StepProperty); }
            set { SetValue(StepProperty, value); }
        }
    }
}
