/*
 * Shows one of several adaptation maps in a grid and lets the user lock, unlock or erase cells. On
 * first load, a combo box is filled with the allowed map types, and picking one points mapGrid at
 * that map by name. The lock, unlock and delete buttons then act on whichever map mapGrid names.
 * While the control is visible, a five-second timer recolours and refreshes the grid; it stops
 * when the control is hidden.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Seltefen;
using Seltefen.Common;
using Seltefen.Models;
using Seltefen.Priv;
using System.ComponentModel;
using System.Linq;
using System.Windows.Threading;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per gc_AdatMapTables.xaml
    /// </summary>
    public partial class gc_AdatMapTables : gcBase
    {
        /// <summary>
        /// Runs on the UI thread, so its Tick handler can touch mapGrid directly.
        /// </summary>
        DispatcherTimer dispatcherTimer = new DispatcherTimer();

        public gc_AdatMapTables()
        {
            InitializeComponent();
            dispatcherTimer.Tick += new System.EventHandler(dispatcherTimer_Tick);
            dispatcherTimer.Interval = new System.TimeSpan(0, 0, 5);

        }

        public override void gcBase_Loaded(object sender, RoutedEventArgs e)
        {
            // The loaded flag keeps the combo box from being filled again each time the control is
            // loaded.
            if (this.loaded == false)
            {
                this.loaded = true;
                if (!DesignerProperties.GetIsInDesignMode(this))
                {
                    Shared shared = new Shared();

                    cbMap.Items.Clear();

                    foreach (Map mp in Dispaccio.Instance.Maps)
                    {
                        // The enum value whose key equals mp.Type becomes the item's Uid, which
                        // later serves as the map name. With no match, FirstOrDefault yields a
                        // default pair, so the Uid is null.
                        var EnumMaps = shared.GetEnumAsDictionary<EnumMapType>().FirstOrDefault(x => x.Key == mp.Type).Value;
                        if (mp.Type == (int)EnumMapType.MAP_RETTIFICA_DIAMETRO)
                        {
                            cbMap.Items.Add(new ComboBoxItem() { Content = Dispaccio.Instance.GetTranslation("txt_259"), Uid = EnumMaps  });
                        }
                        if (mp.Type == (int)EnumMapType.MAP_SENSITIVITY_DIAM)
                        {
                            cbMap.Items.Add(new ComboBoxItem() { Content = Dispaccio.Instance.GetTranslation("txt_261"), Uid = EnumMaps });
                        }
                        // The mask map is offered only when MAT_RETTA_MASK is false.
                        if (!Dispaccio.Instance.ViewModelOneInstance.MAT_RETTA_MASK.ValueBool && mp.Type == (int)EnumMapType.MAP_ADAT_MASK)
                        {
                            cbMap.Items.Add(new ComboBoxItem() { Content = Dispaccio.Instance.GetTranslation("txt_299"), Uid = EnumMaps });
                        }
                        if (mp.Type == (int)EnumMapType.MAP_ADAT_MQ)
                        {
                            cbMap.Items.Add(new ComboBoxItem() { Content = Dispaccio.Instance.GetTranslation("txt_262"), Uid = EnumMaps });
                        }
                    }
                    // Index 3 is the fourth item added above, so which map it picks depends on the
                    // order and number of entries in Maps.
                    if (Dispaccio.Instance.DistributionInUse.CodDistribution.Contains("50KGMBR"))
                    {
                        cbMap.SelectedIndex = 3;
                    }
                    else
                    {
                        cbMap.SelectedIndex = 0;
                    }
                   
                    this.Visibility = Visibility.Hidden;
                    VerifyUserLevel();
                }
            }
        }

        private void cbMap_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Clearing the items sets the index to -1, which this check skips.
            if (cbMap.SelectedIndex > -1)
            {
                // Setting SelectedIndex in the Loaded handler raises this event, so mapGrid gets
                // its first map name here.
                string mapName = ((ComboBoxItem) cbMap.SelectedItem).Uid;
                mapGrid.MapName = mapName;
                mapGrid.Refresh();
            }
        }

        private void btnLock_OnBtnClick(object sender, System.EventArgs e)
        {
            // Acts on the cells selected in mapGrid, within the map named by the current combo box
            // choice.
            Dispaccio.Instance.ViewModelOneInstance.GetMapsDataByName(mapGrid.MapName).LockAdatMapCells(mapGrid.cellIndexes);
        }

        private void btnUnlock_OnBtnClick(object sender, System.EventArgs e)
        {
            Dispaccio.Instance.ViewModelOneInstance.GetMapsDataByName(mapGrid.MapName).UnLockAdatMapCells(mapGrid.cellIndexes);
        }

        private void GcBase_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }
            if ((bool)e.NewValue)
            {
                // Sets the map type to MAP_ADAT_MQ whenever the control becomes visible, whichever
                // map is selected.
                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.CurrentMapType = EnumMapType.MAP_ADAT_MQ;
                dispatcherTimer.Start();

            }
            else
            {
                // Stopping the timer here means no grid redraws happen while the control is
                // hidden.
                dispatcherTimer.Stop();
            }

        }

        private void btnDelete_OnBtnClick(object sender, System.EventArgs e)
        {
            Dispaccio.Instance.ViewModelOneInstance.GetMapsDataByName(mapGrid.MapName).EraseMap();
        }

        private void dispatcherTimer_Tick(object sender, System.EventArgs e)
        {
            mapGrid.ColorGrid(mapGrid.grid1);
            this.Refresh();
        }
    }
}
