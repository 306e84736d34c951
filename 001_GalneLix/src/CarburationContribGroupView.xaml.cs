/*
 * On check or uncheck of the contribution toggle, finds controls named mapGrid under the main
 * window and, on the map named Carburation, swaps the cell style between the StilecelleContr and
 * Stilecelle resources. Refresh updates showcontrib before the base refresh.
 */
using System;
using System.Windows;
using System.Windows.Controls;
namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per CarburationContribGroupView.xaml
    /// </summary>
    public partial class CarburationContribGroupView : gcBase
    {
        public CarburationContribGroupView()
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
            // The search starts at StaticInfo.MainWin, so only maps inside that window are
            // reached, and the MapName test below leaves other maps that share the mapGrid name
            // untouched.
            childcontrols.GetChildControlsByName(StaticInfo.MainWin, "mapGrid").ForEach(x => {
                var k = (MapsView)x;
                if (k != null)
                {
                    if (k.MapName == "Carburation")
                    {
                        k.grid1.CellStyle = (System.Windows.Style)Application.Current.Resources["StilecelleContr"];
                        // Refreshing after the style swap makes the grid draw with the new cell
                        // style.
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
                    if (k.MapName == "Carburation")
                    {
                        k.grid1.CellStyle = (System.Windows.Style)Application.Current.Resources["Stilecelle"];
                        k.Refresh();
                    }
                }
            });
        }
    }
}
