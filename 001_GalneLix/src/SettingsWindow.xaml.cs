/*
 * Settings dialog that saves or rolls back nine settings held in the shared view model. Save and
 * Apply both call WriteVal on each one, and Save then closes the window. Cancel calls ResetVal on
 * each one and closes. The license button appears only for distributions with licensing enabled;
 * it queues the License window on the dispatcher and then closes this one. Every resize schedules
 * a forced refresh about 50 ms later.
 */
using Seltefen.Priv;
using System;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace GalneLix
{
    public partial class SettingsWindow : windowBase, IRefresh
    {
        public SettingsWindow()
        {
            InitializeComponent();

            //
            // Se la finestra è in modo Dark applico il relativo stile
            //
            if (System.Windows.Application.Current.Resources["StyleWindow"] != null)
            {
                Style = System.Windows.Application.Current.Resources["StyleWindow"] as Style;
            }


            //
            // Licenza
            //
            if (Dispaccio.Instance.DistributionInUse.EnableLicense)
            {
                BtnLicense.Visibility = Visibility.Visible;
            }
            else
            {
                // Hidden rather than Collapsed, so the button keeps its place in the layout.
                BtnLicense.Visibility = Visibility.Hidden;
            }
        }

        private void BtnSave_OnBtnClick(object sender, EventArgs e)
        {
            // Salvataggio modifiche
            SaveAllSettings();

            //
            // Chiusura finestra
            //
            Close();
        }

        private void BtnApply_OnBtnClick(object sender, EventArgs e)
        {
            // Salvataggio modifiche
            SaveAllSettings();
        }

        private void BtnCancel_OnBtnClick(object sender, EventArgs e)
        {
            //
            // Ripristino impostazioni di prima
            //
            ResetAllSettings();

            //
            // Chisura finestra
            //
            Close();
        }

        private void BtnLicense_OnBtnClick(object sender, EventArgs e)
        {
            // BeginInvoke queues the License window's creation on the UI dispatcher, so the Close
            // below runs first and the License window opens after this one is gone. Any exception
            // while opening it is swallowed.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    License finestra = new License();
                    finestra.Topmost = true;
                    finestra.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    finestra.Show();
                }
                catch
                {
                }
            }));
            Close();
        }


        #region  Metodi

        /// <summary>
        /// Must list the same nine settings as ResetAllSettings; a setting added to one method
        /// needs adding to the other, or Cancel and Save would disagree.
        /// </summary>
        private void SaveAllSettings()
        {
            Dispaccio.Instance.ViewModelOneInstance.SettingsCheckDailyUpdate_EX.WriteVal();
            Dispaccio.Instance.ViewModelOneInstance.SettingsSendCrash_EX.WriteVal();
            Dispaccio.Instance.ViewModelOneInstance.SettingsSwitchSound_EX.WriteVal();
            Dispaccio.Instance.ViewModelOneInstance.SettingsStartingWindowState_EX.WriteVal();
            Dispaccio.Instance.ViewModelOneInstance.SettingsBluetoothUsage_EX.WriteVal();
            Dispaccio.Instance.ViewModelOneInstance.SettingsOBDSFuelTrim1Necessary_EX.WriteVal();
            Dispaccio.Instance.ViewModelOneInstance.SettingsFeedbackSWUpdate_EX.WriteVal();
            Dispaccio.Instance.ViewModelOneInstance.SettingsSWStartOffline_EX.WriteVal();
            Dispaccio.Instance.ViewModelOneInstance.SettingsSwitchType_EX.WriteVal();
        }

        /// <summary>
        /// Calls ResetVal on each setting so that pending edits are undone before the window
        /// closes.
        /// </summary>
        private void ResetAllSettings()
        {
            Dispaccio.Instance.ViewModelOneInstance.SettingsCheckDailyUpdate_EX.ResetVal();
            Dispaccio.Instance.ViewModelOneInstance.SettingsSendCrash_EX.ResetVal();
            Dispaccio.Instance.ViewModelOneInstance.SettingsSwitchSound_EX.ResetVal();
            Dispaccio.Instance.ViewModelOneInstance.SettingsStartingWindowState_EX.ResetVal();
            Dispaccio.Instance.ViewModelOneInstance.SettingsBluetoothUsage_EX.ResetVal();
            Dispaccio.Instance.ViewModelOneInstance.SettingsOBDSFuelTrim1Necessary_EX.ResetVal();
            Dispaccio.Instance.ViewModelOneInstance.SettingsFeedbackSWUpdate_EX.ResetVal();
            Dispaccio.Instance.ViewModelOneInstance.SettingsSWStartOffline_EX.ResetVal();
            Dispaccio.Instance.ViewModelOneInstance.SettingsSwitchType_EX.ResetVal();
        }

        #endregion

        private void windowBase_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Each SizeChanged event starts its own thread. The thread sleeps 50 ms and then
            // queues RefreshForced on the UI dispatcher, so a drag that fires many size events
            // produces as many refreshes.
            var startingTask = new System.Threading.Thread(() =>
            {
                System.Threading.Thread.Sleep(50);
                System.Windows.Application.Current.Dispatcher.BeginInvoke(((Action)(() =>
                {
                    RefreshForced();
                })));
            });

            startingTask.Start();
        }
    }
}
