/*
 * Code-behind for a view that drives four adaptive-map objects on the shared view model from its
 * own visibility. When the view becomes visible, it calls ReadMap on AdaptMapIsto and then
 * activates all four maps. When the view is hidden, it deactivates the same four.
 */
using Seltefen.Common;
using Seltefen.Priv;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per AdaptivityMapAdvList_03.xaml
    /// </summary>
    public partial class AdaptivityMapAdvList_03 : ViewBase
    {
        public AdaptivityMapAdvList_03()
        {
            InitializeComponent();
        }

        private void ViewBase_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // In the designer the handler exits here, so Dispaccio.Instance is never touched at
            // design time.
            if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(this)) { return; }

            // NewValue holds the new IsVisible value as a boxed bool, and true means the view was
            // just shown.
            if ((bool)e.NewValue)
            {
                // ReadMap runs only when the view is shown and before any activation; hiding never
                // re-reads the map.
                Dispaccio.Instance.ViewModelOneInstance.AdaptMapIsto.ReadMap();
                Dispaccio.Instance.ViewModelOneInstance.AdaptMapBenz.ActivateByRequest(true);
                Dispaccio.Instance.ViewModelOneInstance.AdaptMapGas.ActivateByRequest(true);
                Dispaccio.Instance.ViewModelOneInstance.AdaptMapRis.ActivateByRequest(true);
                Dispaccio.Instance.ViewModelOneInstance.AdaptMapIsto.ActivateByRequest(true);
            }
            else
            {
                Dispaccio.Instance.ViewModelOneInstance.AdaptMapBenz.ActivateByRequest(false);
                Dispaccio.Instance.ViewModelOneInstance.AdaptMapGas.ActivateByRequest(false);
                Dispaccio.Instance.ViewModelOneInstance.AdaptMapRis.ActivateByRequest(false);
                Dispaccio.Instance.ViewModelOneInstance.AdaptMapIsto.ActivateByRequest(false);
            }
        }
    }
}
