/*
 * Shows the communication connection state in a WPF user control, using a status label that can be
 * swapped for a port combo. Refresh moves onto the UI thread and chooses the label text and combo
 * selection from the application's working mode. The other overrides let background code set the
 * label, progress bar and port list through the dispatcher. Two flags coordinate the combo:
 * ignoreComboPorte swallows one selection event raised by code, and _stopSearchCom decides whether
 * a user selection closes the open port and starts a search on the chosen key.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Seltefen.Priv;

namespace GalneLix
{
    public partial class UcConnectionInfo_04 : UcConnectionInfoBase
    {
        /// <summary>
        /// Set just before code changes cmbPorte's selection so that cmbPorte_SelectionChanged
        /// skips exactly that event; the handler clears it again.
        /// </summary>
        private bool ignoreComboPorte;

        public UcConnectionInfo_04()
        {
            this.InitializeComponent();

            // The control starts with the status label shown and the port combo hidden.
            this.vbCombo.Visibility = Visibility.Hidden;
            this.lblStatus.Visibility = Visibility.Visible;
        }

        public override void Refresh()
        {
            // BeginInvoke queues the work on the UI thread and returns at once, so callers on any
            // thread can use Refresh; a working mode not tested below leaves the label as it was.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance != null && Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus != null)
                {
                    if (Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == Seltefen.EnumWorkingMode.Emulator_Online)
                    {
                        lblStatus.lblTitle.Text = Seltefen.Priv.Dispaccio.Instance.GetTranslation("txt_003") + " : " + this.listCom[loopConnectionKey].Value;

                        // The flag is set only when the selection really differs, because WPF
                        // raises no SelectionChanged for an unchanged value and a flag left set
                        // would swallow the user's next choice.
                        if (this.cmbPorte.SelectedValue.ToString() != this.listCom[loopConnectionKey].Value)
                        {
                            this.ignoreComboPorte = true;
                            this.cmbPorte.SelectedValue = this.listCom[loopConnectionKey].Value;
                        }
                    }

                    if (Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == Seltefen.EnumWorkingMode.Emulator_Offline)
                    {
                        lblStatus.lblTitle.Text = Seltefen.Priv.Dispaccio.Instance.GetTranslation(this.tradCodeConnectionStatus);

                        // ShowComboPort calls Dispatcher.Invoke, which runs directly here because
                        // this code is already on the UI thread; it writes the same translated
                        // text again.
                        this.ShowComboPort(this.tradCodeConnectionStatus);

                        if (this.cmbPorte.SelectedIndex != 0)
                        {
                            this.ignoreComboPorte = true;
                            this.cmbPorte.SelectedIndex = 0;
                        }
                    }

                    if (Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == Seltefen.EnumWorkingMode.Idle)
                    {
                        // With firmware missing the label is blanked and ShowComboPort is skipped,
                        // but the combo is still reset below.
                        if (Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareMissed)
                        {
                            lblStatus.lblTitle.Text = string.Empty;
                        }
                        else
                        {
                            lblStatus.lblTitle.Text = Seltefen.Priv.Dispaccio.Instance.GetTranslation("txt_012");

                            this.ShowComboPort("txt_012");
                        }

                        if (this.cmbPorte.SelectedIndex != 0)
                        {
                            this.ignoreComboPorte = true;
                            this.cmbPorte.SelectedIndex = 0;
                        }
                    }

                    // In this mode the combo selection is left untouched, unlike the offline and
                    // idle cases.
                    if (Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == Seltefen.EnumWorkingMode.FirmwareUpload)
                    {
                        lblStatus.lblTitle.Text = Seltefen.Priv.Dispaccio.Instance.GetTranslation("txt_482");

                        this.ShowComboPort("txt_482");
                    }
                }
            }));
        }

        public override void ShowComboPort(string changeStatus)
        {
            // An empty code falls back to the "txt_001" translation key; Invoke blocks the caller
            // until the label has been written.
            if (changeStatus == string.Empty)
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    lblStatus.lblTitle.Text = Seltefen.Priv.Dispaccio.Instance.GetTranslation("txt_001");
                }));

                return;
            }

            this.Dispatcher.Invoke(new Action(() =>
            {
                lblStatus.lblTitle.Text = Seltefen.Priv.Dispaccio.Instance.GetTranslation(changeStatus);
            }));
        }

        private void UcConnectionInfoBase_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again when the control re-enters the visual tree, so only the first
            // time sets the initial text and starts the port search; later times just Refresh.
            if (!this.loaded)
            {
                this.loaded = true;
                lblStatus.lblTitle.Text = Seltefen.Priv.Dispaccio.Instance.GetTranslation("txt_004");

                // In the designer the method returns before the search thread starts, so no port
                // is touched at design time.
                if (DesignerProperties.GetIsInDesignMode(this))
                {
                    return;
                }

                this.startThreadFindPort();

                return;
            }

            this.Refresh();
        }

        public override void ShowPB1()
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                this.pb1.Visibility = Visibility.Visible;
            }));
        }

        public override void HidePB1()
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                this.pb1.Visibility = Visibility.Hidden;
            }));
        }

        public override void SetActiveConnectionInfo()
        {
            base.SetActiveConnectionInfo();

            // Marking the search as stopped makes later combo selections get handled instead of
            // ignored.
            this._stopSearchCom = true;

            this.SaveConnPort();
        }

        public override void UpdatePortList()
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                // Clearing ItemsSource first makes the combo rebuild its items even when listCom
                // is the same list instance as before.
                this.cmbPorte.ItemsSource = null;

                this.cmbPorte.ItemsSource = this.listCom;

                // No ignore flag is set here, so the resulting selection event goes through all of
                // the handler's checks.
                this.cmbPorte.SelectedIndex = 0;
            }));
        }

        public override void UpdateLabelStatus(string tx)
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                lblStatus.lblTitle.Text = tx;
            }));
        }

        private void ucPulsanteImg_OnBtnClick(object sender, EventArgs e)
        {
            this.vbCombo.Visibility = Visibility.Hidden;
            this.lblStatus.Visibility = Visibility.Visible;

             this.OnlyPolling = false;

            // Outside online mode, portOnPolling is cleared so the new search is not tied to a key
            // picked earlier in the combo.
            if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode != Seltefen.EnumWorkingMode.Emulator_Online)
            {
                this.portOnPolling = string.Empty;
                this.startThreadFindPort();
            }
            else
            {
                if (Seltefen.Priv.Dispaccio.Instance.MotoreComunicazione != null)
                {
                    Seltefen.Priv.Dispaccio.Instance.MotoreComunicazione.ComunicationStop(true);

                    this.lblStatus.lblTitle.Text = Dispaccio.Instance.GetTranslation("txt_001");
                }

                // Marks the search as stopped so that a later combo choice can start one again.
                _stopSearchCom = true;
            }
        }

        private void cmbPorte_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Consumes the single event caused by Refresh changing the selection itself.
            if (ignoreComboPorte)
            {
                ignoreComboPorte = false;
                return;
            }

            if (this.cmbPorte.SelectedItem == null)
            {
                return;
            }

            // While a search is running, user selections are ignored.
            if (this._stopSearchCom == false)
            {
                return;
            }

            var item = (KeyValuePair<string, string>)this.cmbPorte.SelectedItem;

            this.vbCombo.Visibility = Visibility.Hidden;
            this.lblStatus.Visibility = Visibility.Visible;

            // Any open port is stopped and closed before a new port is tried, so at most one stays
            // open.
            if (Seltefen.Priv.Dispaccio.Instance.MotoreComunicazione != null &&
                Seltefen.Priv.Dispaccio.Instance.MotoreComunicazione.PortOpen() == true)
            {
                Seltefen.Priv.Dispaccio.Instance.MotoreComunicazione.ComunicationStop(true);
                Seltefen.Priv.Dispaccio.Instance.MotoreComunicazione.PortClose();
            }

            // An entry keyed "0" only closes the current port; any other key becomes portOnPolling
            // and a search on it begins.
            if (item.Key != "0")
            {
                this._stopSearchCom = false;
                this.portOnPolling = item.Key;
                this.startThreadFindPort();
            }
        }

        private void ucPulsanteImg_OnBtnPreviewMouseRightButtonDown(object sender, EventArgs e)
        {
            // A right click toggles between the combo and the status label, so exactly one of them
            // is visible.
            if (this.vbCombo.Visibility == Visibility.Visible)
            {
                this.vbCombo.Visibility = Visibility.Hidden;
                this.lblStatus.Visibility = Visibility.Visible;
            }
            else
            {
                this.vbCombo.Visibility = Visibility.Visible;
                this.lblStatus.Visibility = Visibility.Hidden;
            }
        }
    }
}
