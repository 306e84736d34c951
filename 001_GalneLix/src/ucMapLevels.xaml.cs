/*
 * On its first Loaded event, the control binds two progress bars and a title label to
 * sub-properties of the object that ParamName names in the DataContext, then calls Refresh.
 */
using System.Windows;
using System.ComponentModel;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for ucMapLevels.xaml
    /// </summary>
    public partial class ucMapLevels : ucBase
    {

        public ucMapLevels()
        {
            InitializeComponent();
        }

        private void ucBase_Loaded(object sender, RoutedEventArgs e)
        {
            // The loaded flag keeps the bindings from being set again when the control is unloaded
            // and then reloaded.
            if (!loaded)
            {
                loaded = true;
                if (!DesignerProperties.GetIsInDesignMode(this))
                {
                    // Paths resolve against the DataContext, so with ParamName "Map1" this bar's
                    // value binds to "Map1.BarBenz".
                    barBenz.SetBinding(ProgressBar.ValueProperty, ParamName + ".BarBenz");
                    barBenz.SetBinding(ProgressBar.ForegroundProperty, ParamName + ".BarBenzColor");
                    barGas.SetBinding(ProgressBar.ValueProperty, ParamName + ".BarGas");
                    lblTitle.SetBinding(Label.ContentProperty, ParamName + ".TextIncDec");
                }
                Refresh();
            }
        }
    }
}
