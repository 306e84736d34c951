/*
 * Activates the four adaptivity maps held by the shared view model while this view is visible and
 * deactivates them when it is hidden; the view itself only forwards its visibility changes.
 */
using Seltefen.Priv;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per AdaptivityMapAdvList_01.xaml
    /// </summary>
    public partial class AdaptivityMapAdvList_01 : ViewBase
    {
        public AdaptivityMapAdvList_01()
        {
            InitializeComponent();
        }

        private void ViewBase_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // In the designer preview none of the map calls run.
            if (DesignerProperties.GetIsInDesignMode(this)) { return; }
            // When the view is shown, the Isto map is read before any map is activated, and all
            // four maps get the same true flag; when it is hidden, no map is read and all four get
            // false.
            if ((bool)e.NewValue)
            {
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
