/*
 * Editing window for the map axes. On construction it gives the shared view model fresh AxisTinj
 * (Y) and AxisRpm (X) parameter objects, labelled 0 to 12 plus Da and A. On first load it hides
 * the grid's last column for users below the table's level and docks itself near the right edge of
 * the primary screen. Closing rebuilds the current map type's data for use and display, unless the
 * save button was clicked first, which turns that rebuild off.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Seltefen;
using Seltefen.Priv;

namespace GalneLix
{
    public partial class MapAxis
    {
        /// <summary>
        /// Guards Window_Loaded so the sizing and the column removal happen once, even if Loaded
        /// fires again.
        /// </summary>
        private bool loaded;
        /// <summary>
        /// Starts true so a plain close reloads the map data; btnSave_OnBtnClick clears it to skip
        /// that reload.
        /// </summary>
        private bool reloadMapOnExit = true;

        public MapAxis()
        {
            InitializeComponent();
            SetStyle();

            // Each opening of this window replaces the view model's axis objects with new ones: Y
            // axes here, X axes from AxisRpm0 on, with every Y label matched by an X label.
            Dispaccio.Instance.ViewModelOneInstance.AxisTinj0 = new ParametroAxis_Y("0");
            Dispaccio.Instance.ViewModelOneInstance.AxisTinj1 = new ParametroAxis_Y("1");
            Dispaccio.Instance.ViewModelOneInstance.AxisTinj2 = new ParametroAxis_Y("2");
            Dispaccio.Instance.ViewModelOneInstance.AxisTinj3 = new ParametroAxis_Y("3");
            Dispaccio.Instance.ViewModelOneInstance.AxisTinj4 = new ParametroAxis_Y("4");
            Dispaccio.Instance.ViewModelOneInstance.AxisTinj5 = new ParametroAxis_Y("5");
            Dispaccio.Instance.ViewModelOneInstance.AxisTinj6 = new ParametroAxis_Y("6");
            Dispaccio.Instance.ViewModelOneInstance.AxisTinj7 = new ParametroAxis_Y("7");
            Dispaccio.Instance.ViewModelOneInstance.AxisTinj8 = new ParametroAxis_Y("8");
            Dispaccio.Instance.ViewModelOneInstance.AxisTinj9 = new ParametroAxis_Y("9");
            Dispaccio.Instance.ViewModelOneInstance.AxisTinj10 = new ParametroAxis_Y("10");
            Dispaccio.Instance.ViewModelOneInstance.AxisTinj11 = new ParametroAxis_Y("11");
            Dispaccio.Instance.ViewModelOneInstance.AxisTinj12 = new ParametroAxis_Y("12");
            Dispaccio.Instance.ViewModelOneInstance.AxisTinjDa = new ParametroAxis_Y("Da");
            Dispaccio.Instance.ViewModelOneInstance.AxisTinjA = new ParametroAxis_Y("A");
            Dispaccio.Instance.ViewModelOneInstance.AxisRpm0 = new ParametroAxis_X("0");
            Dispaccio.Instance.ViewModelOneInstance.AxisRpm1 = new ParametroAxis_X("1");
            Dispaccio.Instance.ViewModelOneInstance.AxisRpm2 = new ParametroAxis_X("2");
            Dispaccio.Instance.ViewModelOneInstance.AxisRpm3 = new ParametroAxis_X("3");
            Dispaccio.Instance.ViewModelOneInstance.AxisRpm4 = new ParametroAxis_X("4");
            Dispaccio.Instance.ViewModelOneInstance.AxisRpm5 = new ParametroAxis_X("5");
            Dispaccio.Instance.ViewModelOneInstance.AxisRpm6 = new ParametroAxis_X("6");
            Dispaccio.Instance.ViewModelOneInstance.AxisRpm7 = new ParametroAxis_X("7");
            Dispaccio.Instance.ViewModelOneInstance.AxisRpm8 = new ParametroAxis_X("8");
            Dispaccio.Instance.ViewModelOneInstance.AxisRpm9 = new ParametroAxis_X("9");
            Dispaccio.Instance.ViewModelOneInstance.AxisRpm10 = new ParametroAxis_X("10");
            Dispaccio.Instance.ViewModelOneInstance.AxisRpm11 = new ParametroAxis_X("11");
            Dispaccio.Instance.ViewModelOneInstance.AxisRpm12 = new ParametroAxis_X("12");
            Dispaccio.Instance.ViewModelOneInstance.AxisRpmDa = new ParametroAxis_X("Da");
            Dispaccio.Instance.ViewModelOneInstance.AxisRpmA = new ParametroAxis_X("A");
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (!loaded)
            {
                loaded = true;

                // Users below Table.UserLevel lose the grid's last column.
                if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel <
                    Table.UserLevel)
                {
                    MainGrid.ColumnDefinitions.RemoveAt(MainGrid.ColumnDefinitions.Count - 1);
                }

                // For a 1920 x 1080 full-screen area this gives 640 x 720, with top (1080 - 720) /
                // 2 = 180 and left 1920 - 640 - 100 = 1180, leaving 100 pixels free on the right.
                Width = SystemParameters.FullPrimaryScreenWidth / 3 ;
                Height = SystemParameters.FullPrimaryScreenHeight / 3 * 2;

                Top = (SystemParameters.FullPrimaryScreenHeight - Height) / 2;
                Left = SystemParameters.FullPrimaryScreenWidth - Width - 100;
            }
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (reloadMapOnExit)
            {
                // The current map type enum is cast to int for the lookup; a null result skips the
                // rebuild.
                var mapData = Dispaccio.Instance.ViewModelOneInstance.GetMapsDataByType((int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.CurrentMapType);

                if (mapData != null)
                {
                    mapData.UpdateMapsToUseAndShow(true);
                }
            }
        }

        private void btnSave_OnBtnClick(object sender, EventArgs e)
        {
            // Only clears the flag, so the next Window_Closing does not rebuild the map data.
            reloadMapOnExit = false;
        }
    }
}
