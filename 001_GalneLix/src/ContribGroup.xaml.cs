/*
 * Switches the cell style of the map grid whose MapName is Carburation between StilecelleContr and
 * Stilecelle as the SHOW_CONTRIB handlers fire on check and uncheck, and forwards Refresh to
 * showcontrib. Both handlers search the main window for controls named mapGrid, cast each to
 * MapsView, restyle only the Carburation one and then refresh it.
 */
using System;
using Seltefen.Priv;
using Seltefen.Common;
using Seltefen;
using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per ContribGroup.xaml
    /// </summary>
    public partial class ContribGroup : gcBase
    {

        public ContribGroup()
        {
            
            InitializeComponent();
        }

       
        public override void Refresh()
        {
            // showcontrib is refreshed before the base refresh runs.
            showcontrib.Refresh();
            base.Refresh();
        }

        private void SHOW_CONTRIB_OnChecked(object sender, EventArgs e)
        {

            var ctrl = new ChildControls();

            ctrl.GetChildControlsByName(StaticInfo.MainWin, "mapGrid").ForEach(con =>
            {
                // A direct cast: a control named mapGrid that is not a MapsView throws
                // InvalidCastException instead of being skipped.
                MapsView c = (MapsView)con;
                if (c != null)
                {
                    if (c.MapName == "Carburation")
                    {
                        // The style is read from application resources by key; a missing key gives
                        // null, which leaves the grid with no cell style.
                        c.grid1.CellStyle = (Style)Application.Current.Resources["StilecelleContr"];
                        c.Refresh();
                    }
                }
            });

        }


        private void SHOW_CONTRIB_OnUnChecked(object sender, EventArgs e)
        {
            var ctrl = new ChildControls();

            ctrl.GetChildControlsByName(StaticInfo.MainWin, "mapGrid").ForEach(con =>
            {
                MapsView c = (MapsView)con;
                if (c != null)
                {
                    if (c.MapName == "Carburation")
                    {
                        // Puts back Stilecelle, undoing the style set in SHOW_CONTRIB_OnChecked.
                        c.grid1.CellStyle = (Style)Application.Current.Resources["Stilecelle"];
                        c.Refresh();
                    }
                }
            });
        }

    }
}
