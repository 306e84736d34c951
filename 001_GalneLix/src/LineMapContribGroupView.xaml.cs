/*
 * On check or uncheck of the contribution toggle, looks up controls named mapGrid under the main
 * window and gives the map named LineMapCarburation either the StilecelleContr or the Stilecelle
 * cell style. Refresh first refreshes showcontrib and then runs the base refresh.
 */
using System;
using System.Windows;
using System.Windows.Controls;
namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per LineMapContribGroupView.xaml
    /// </summary>
    public partial class LineMapContribGroupView : gcBase
    {
        public LineMapContribGroupView()
        {
            this.InitializeComponent();
        }

        public override void Refresh()
        {
            this.showcontrib.Refresh();
            base.Refresh();
        }

        private void SHOW_CONTRIB_OnChecked(object sender, EventArgs e)
        {
            ChildControls childcontrols = new ChildControls();
            // Searching from StaticInfo.MainWin limits this to maps in that window, and only the
            // one whose MapName matches is restyled.
            childcontrols.GetChildControlsByName(StaticInfo.MainWin, "mapGrid").ForEach(x => {
                var k = (MapsView)x;
                if (k != null)
                {
                    if (k.MapName == "LineMapCarburation")
                    {
                        k.grid1.CellStyle = (System.Windows.Style)Application.Current.Resources["StilecelleContr"];
                        // The map is refreshed after its cell style changes so its cells redraw.
                        k.Refresh();
                    }
                }
            });
        }

        private void SHOW_CONTRIB_OnUnChecked(object sender, EventArgs e)
        {
            ChildControls childcontrols = new ChildControls();
            childcontrols.GetChildControlsByName(StaticInfo.MainWin, "mapGrid").ForEach(x => {
                var k = (MapsView)x;
                if (k != null)
                {
                    if (k.MapName == "LineMapCarburation")
                    {
                        k.grid1.CellStyle = (System.Windows.Style)Application.Current.Resources["Stilecelle"];
                        k.Refresh();
                    }
                }
            });
        }
    }
}
