/*
 * Hosts a tab control of map views and adjusts it each time the view becomes visible. On show,
 * headers are fetched through the Dispaccio translation lookup, and tabs are shown, collapsed or
 * disabled from MenuBtnManager flags and the firmware hardware OBD flag, with the selection moved
 * off a collapsed map tab. On each selection change, the matching tab's IRefresh descendants
 * reload, visible Borders re-read their brush bindings, and BindingsSetLoopMessage runs last.
 */
using System.Windows;
using Seltefen;
using Seltefen.Priv;
using System.Linq;
using System.Windows.Controls;

namespace GalneLix
{
    public partial class Map_03 : ViewBase
    {
        public Map_03()
        {
            InitializeComponent();
        }

        void ViewBase_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Only the change to visible does work; hiding the view leaves headers, visibility and
            // selection as they are.
            if ((bool)e.NewValue)
            {
                // Headers are looked up anew on every show, with the enum member's name as the
                // translation key.
                dxMappa.Header = Dispaccio.Instance.GetTranslation(TraduzioniKeys.menu_005.ToString());
                dxRetta.Header = Dispaccio.Instance.GetTranslation(TraduzioniKeys.menu_006.ToString());
                dxLineMap.Header = Dispaccio.Instance.GetTranslation(TraduzioniKeys.menu_005.ToString());
                dxAdatMap.Header = Dispaccio.Instance.GetTranslation(TraduzioniKeys.menu_012.ToString());
                dxAdatOBD.Header = Dispaccio.Instance.GetTranslation(TraduzioniKeys.menu_015.ToString());
                dxContrib.Header = Dispaccio.Instance.GetTranslation(TraduzioniKeys.txt_093.ToString());

                if (Dispaccio.Instance.ViewModelOneInstance.MenuBtnManager.HasFullMap)
                { dxMappa.Visibility = System.Windows.Visibility.Visible; }
                else
                {
                    dxMappa.Visibility = System.Windows.Visibility.Collapsed;

                    try
                    {
                        // With the full-map tab collapsed, selection moves to index 1, which the
                        // selection handler maps to dxRetta; any exception raised by the change,
                        // including one from SelectionChanged handlers, is swallowed.
                        tbCtrl.SelectedIndex = 1;
                    }
                    catch { }
                }

                if (Dispaccio.Instance.ViewModelOneInstance.MenuBtnManager.HasLineMap)
                { 
                    dxRetta.Visibility = System.Windows.Visibility.Visible; 
                    dxLineMap.Visibility = System.Windows.Visibility.Visible; 
                }
                else
                {
                    dxRetta.Visibility = System.Windows.Visibility.Collapsed;
                    dxLineMap.Visibility = System.Windows.Visibility.Collapsed;

                    try
                    {
                        // This runs after the full-map check, so when both flags are false, index
                        // 0 replaces the earlier 1.
                        tbCtrl.SelectedIndex = 0;
                    }
                    catch { }
                }

                // The OBD tab is shown or collapsed according to the OBD support of the unit.
                if (!Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse.Hardware.OBD)
                {
                    dxAdatOBD.Visibility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    dxAdatOBD.Visibility = System.Windows.Visibility.Visible;
                }

                if (Dispaccio.Instance.ViewModelOneInstance.MenuBtnManager.HasContribMap)
                {
                    dxContrib.Visibility = System.Windows.Visibility.Visible;
                    // The contribution tab can be visible and still disabled, depending on
                    // ContribMapEnabled.
                    dxContrib.IsEnabled = Dispaccio.Instance.ViewModelOneInstance.MenuBtnManager.ContribMapEnabled;
                }
                else
                {
                    dxContrib.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
        }

        void tbCtrl_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            System.Windows.Controls.TabItem tabSelected;

            // The index-to-tab mapping must follow the tab order in tbCtrl; an index of -1 or
            // above 5 ends the handler.
            if (tbCtrl.SelectedIndex == 0) tabSelected = dxMappa;
            else if (tbCtrl.SelectedIndex == 1) tabSelected = dxRetta;
            else if (tbCtrl.SelectedIndex == 2) tabSelected = dxLineMap;
            else if (tbCtrl.SelectedIndex == 3) tabSelected = dxAdatMap;
            else if (tbCtrl.SelectedIndex == 4) tabSelected = dxAdatOBD;
            else if (tbCtrl.SelectedIndex == 5) tabSelected = dxContrib;
            else return;

            // A null tab field ends the handler before any child lookup.
            if (tabSelected == null) { return; }

            ChildControls childControls = new ChildControls();

            // Descendants are gathered by ChildControls.GetChildren (called with 30 here), and
            // each IRefresh one reloads itself.
            foreach (var item in childControls.GetChildren(tabSelected, 30).OfType<IRefresh>())
            {
                item.Refresh();
            }

            foreach (Border item in childControls.GetChildren(tabSelected, 20).OfType<Border>())
            {
                if (item.IsVisible)
                {
                    // Only visible Borders re-read Background and BorderBrush; the ?. operator
                    // skips properties that have no binding.
                    item.GetBindingExpression(Border.BackgroundProperty)?.UpdateTarget();
                    item.GetBindingExpression(Border.BorderBrushProperty)?.UpdateTarget();
                }
            }

            Dispaccio.Instance.CommonUseIntance.BindingsSetLoopMessage();
        }
    }
}
