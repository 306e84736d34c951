/*
 * Keeps four adaptivity map objects of the shared view model active only while this view is
 * visible. When the view appears, AdaptMapIsto is read first and then all four maps are activated.
 * When it hides, all four are deactivated. Every call goes through the Dispaccio singleton.
 */
using System.ComponentModel;
using System.Windows;
using Seltefen;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per AdaptivityMapList_04.xaml
    /// </summary>
    public partial class AdaptivityMapList_04 : ViewBase
    {
        public AdaptivityMapList_04()
        {
            InitializeComponent();
        }

        private void ViewBase_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // In the designer the singleton and its view model are not touched, so the handler
            // stops here.
            if (DesignerProperties.GetIsInDesignMode(this) == true)
            {
                return;
            }

            if ((bool)e.NewValue == true)
            {
                // ReadMap runs before any ActivateByRequest(true), so AdaptMapIsto's data is
                // loaded before the maps are switched on.
                Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.AdaptMapIsto.ReadMap();
                Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.AdaptMapBenz.ActivateByRequest(true);
                Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.AdaptMapGas.ActivateByRequest(true);
                Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.AdaptMapRis.ActivateByRequest(true);
                Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.AdaptMapIsto.ActivateByRequest(true);
            }
            else
            {
                // Hiding only deactivates the maps; nothing is read again.
                Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.AdaptMapBenz.ActivateByRequest(false);
                Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.AdaptMapGas.ActivateByRequest(false);
                Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.AdaptMapRis.ActivateByRequest(false);
                Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.AdaptMapIsto.ActivateByRequest(false);
            }
        }
    }
}
