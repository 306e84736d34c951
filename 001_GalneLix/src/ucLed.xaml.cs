/*
 * A user control that exposes one numeric dependency property, LEDValue, which XAML can bind to or
 * animate; the control itself only loads its markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for ucLed.xaml
    /// </summary>
    public partial class ucLed : ucBase
    {
        /// <summary>
        /// Registered as a double with a default of 0, so an unset LEDValue reads 0.0; the CLR
        /// wrapper below only forwards to GetValue and SetValue.
        /// </summary>
        public static readonly DependencyProperty LEDvalueProperty = DependencyProperty.Register
                                                                     ("LEDValue",
                                                                      typeof(double),
                                                                       typeof(ucLed),
                                                                       new FrameworkPropertyMetadata((double)0));
        public double LEDValue
        {
            get { return (double)GetValue(LEDvalueProperty); }
            set { SetValue(LEDvalueProperty, value); }
        }

        public ucLed()
        {
            InitializeComponent();
        }
    }
}
