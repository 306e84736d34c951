/*
 * On first load outside the designer, binds the Value of eight pairs of progress bars to injector
 * parameters, then hides the group and calls VerifyUserLevel. Each pair shows two readings for one
 * injector: barbenN follows TIME_ON_INJ and bargasN follows RIS_INJ.
 */
using Seltefen.Priv;
using Seltefen.Common;
using Seltefen;
using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per InjectorBarsGroup.xaml
    /// </summary>
    public partial class InjectorBarsGroup : gcBase
    {

        public InjectorBarsGroup()
        {
            
            InitializeComponent();
        }
        public override void gcBase_Loaded(object sender, RoutedEventArgs e)
        {
            // The loaded flag makes this setup run once even though WPF can raise Loaded again,
            // for example when the control re-enters the visual tree.
            if (!loaded)
            {

                loaded = true;
                // In the designer the flag is still set, so the bindings are never made for that
                // instance.
                if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
                {
                    return;
                }
                else
                {


                    // Paths resolve against the DataContext, so a bar moves only if the
                    // DataContext has that property with a ValueDouble member; bar N reads the
                    // parameter with suffix N-1, e.g. barben1 reads TIME_ON_INJ_N0_EX and barben8
                    // reads N7.
                    barben1.SetBinding(ProgressBar.ValueProperty, "TIME_ON_INJ_N0_EX.ValueDouble");
                    bargas1.SetBinding(ProgressBar.ValueProperty, "RIS_INJ_N0_EX.ValueDouble");

                    barben2.SetBinding(ProgressBar.ValueProperty, "TIME_ON_INJ_N1_EX.ValueDouble");
                    bargas2.SetBinding(ProgressBar.ValueProperty, "RIS_INJ_N1_EX.ValueDouble");

                    barben3.SetBinding(ProgressBar.ValueProperty, "TIME_ON_INJ_N2_EX.ValueDouble");
                    bargas3.SetBinding(ProgressBar.ValueProperty, "RIS_INJ_N2_EX.ValueDouble");

                    barben4.SetBinding(ProgressBar.ValueProperty, "TIME_ON_INJ_N3_EX.ValueDouble");
                    bargas4.SetBinding(ProgressBar.ValueProperty, "RIS_INJ_N3_EX.ValueDouble");

                    barben5.SetBinding(ProgressBar.ValueProperty, "TIME_ON_INJ_N4_EX.ValueDouble");
                    bargas5.SetBinding(ProgressBar.ValueProperty, "RIS_INJ_N4_EX.ValueDouble");


                    barben6.SetBinding(ProgressBar.ValueProperty, "TIME_ON_INJ_N5_EX.ValueDouble");
                    bargas6.SetBinding(ProgressBar.ValueProperty, "RIS_INJ_N5_EX.ValueDouble");


                    barben7.SetBinding(ProgressBar.ValueProperty, "TIME_ON_INJ_N6_EX.ValueDouble");
                    bargas7.SetBinding(ProgressBar.ValueProperty, "RIS_INJ_N6_EX.ValueDouble");


                    barben8.SetBinding(ProgressBar.ValueProperty, "TIME_ON_INJ_N7_EX.ValueDouble");
                    bargas8.SetBinding(ProgressBar.ValueProperty, "RIS_INJ_N7_EX.ValueDouble");

                    // Hidden keeps the space reserved in the layout, unlike Collapsed.
                    this.Visibility = System.Windows.Visibility.Hidden;
                    // Runs after hiding, so if VerifyUserLevel sets Visibility its value replaces
                    // Hidden.
                    this.VerifyUserLevel();
                }
                
            }
        }
    }
}
