/*
 * On its first load outside the designer, sets DelayWriteIntoECU on TICKBADBIT_EX, hides the view,
 * then calls VerifyUserLevel.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using GalneLix;
using System.ComponentModel;
using Seltefen.Priv;
using Seltefen;
namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per TickBadBitGroupView.xaml
    /// </summary>
    public partial class TickBadBitGroupView : gcBase
    {
        public TickBadBitGroupView()
        {
            this.InitializeComponent();
        }
        public override void gcBase_Loaded(object sender, RoutedEventArgs e)
        {
            // The loaded flag makes this run once per instance, even if Loaded fires again.
            if (!loaded)
            {
                loaded = true;
                if (!DesignerProperties.GetIsInDesignMode(this))
                {
                    Dispaccio.Instance.ViewModelOneInstance.TICKBADBIT_EX.DelayWriteIntoECU = true;
                    // Hidden keeps the layout space, unlike Collapsed; VerifyUserLevel runs
                    // afterwards.
                    Visibility = Visibility.Hidden;
                    VerifyUserLevel();
                }
            }
        }

    }
}
