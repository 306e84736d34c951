/*
 * Code-behind for a control whose two button handlers lock or unlock the selected cells of the map
 * shown in mapGrid. Each handler looks up that map by the grid's name in the shared view model,
 * changes it, redraws the grid, then refreshes the OBD adat box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using Seltefen.Priv;
using Seltefen.Common;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Windows.Automation.Peers;
using MouseButtons = System.Windows.Forms.MouseButtons;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per gc_AdatOBDTablesSingle.xaml
    /// </summary>
    public partial class gc_AdatOBDTablesSingle : gcBase
    {
        public gc_AdatOBDTablesSingle()
        {
            InitializeComponent();
        }

        private void btnLock_OnBtnClick(object sender, EventArgs e)
        {

            // The map is looked up on each click, so it follows whichever map the grid currently
            // names.
            Seltefen.MapsData _mapDataOne = Dispaccio.Instance.ViewModelOneInstance.GetMapsDataByName(mapGrid.MapName);
            _mapDataOne.LockAdatMapCells(mapGrid.cellIndexes);
            // Redraw only after the data change, so the grid shows the new lock state.
            mapGrid.Refresh();
            new Shared().RefreshAdatBoxOBD();
        }

        private void btnUnlock_OnBtnClick(object sender, EventArgs e)
        {

            Seltefen.MapsData _mapDataOne = Dispaccio.Instance.ViewModelOneInstance.GetMapsDataByName(mapGrid.MapName);
            _mapDataOne.UnLockAdatMapCells(mapGrid.cellIndexes);
            mapGrid.Refresh();
            new Shared().RefreshAdatBoxOBD();
        }
    }
}
