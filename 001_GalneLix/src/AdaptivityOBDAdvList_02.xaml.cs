/*
 * Code-behind for a view that asks the shared view model's AdaptOBDGas and AdaptOBDRis items to
 * activate while the view is visible and to deactivate when it is hidden.
 */
using Seltefen.Priv;
namespace GalneLix
{
    public partial class AdaptivityOBDAdvList_02 : ViewBase
    {
        public AdaptivityOBDAdvList_02()
        {
            this.InitializeComponent();
        }

        private void ViewBase_IsVisibleChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
                return;

            // NewValue carries the new IsVisible value, and both items always get the same flag in
            // the same order.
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
