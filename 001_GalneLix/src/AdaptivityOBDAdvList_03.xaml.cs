/*
 * Code-behind that ties the AdaptOBDGas and AdaptOBDRis objects to the view's visibility. Both are
 * activated when the view is shown and deactivated when it is hidden.
 */
using Seltefen.Common;
using Seltefen.Priv;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per AdaptivityOBDAdvList_03.xaml
    /// </summary>
    public partial class AdaptivityOBDAdvList_03 : ViewBase
    {
        public AdaptivityOBDAdvList_03()
        {
            InitializeComponent();
        }

        private void ViewBase_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // At design time the handler returns before reaching the view model singleton.
            if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(this)) { return; }

            // NewValue is the new IsVisible as a boxed bool, so true turns both objects on and
            // false turns them off.
            if ((bool)e.NewValue)
            {
                Dispaccio.Instance.ViewModelOneInstance.AdaptOBDGas.ActivateByRequest(true);
                Dispaccio.Instance.ViewModelOneInstance.AdaptOBDRis.ActivateByRequest(true);
            }
            else
            {
                Dispaccio.Instance.ViewModelOneInstance.AdaptOBDGas.ActivateByRequest(false);
                Dispaccio.Instance.ViewModelOneInstance.AdaptOBDRis.ActivateByRequest(false);
            }
        }
    }
}
