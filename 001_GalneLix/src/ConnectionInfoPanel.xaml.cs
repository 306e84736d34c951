/*
 * Shows the connection state in a status label and lets the user pick a port from a combo box,
 * which a right-click swaps in place of the label. Refresh maps the application's working mode to
 * a translated status text and keeps the combo's selection in step with it. The combo's selection
 * handler stops any open communication and restarts the port search on the chosen key. The
 * ignoreComboPorte flag links the two: each programmatic selection change sets it so the handler
 * skips that one event. The button, the combo and SetActiveConnectionInfo all share the search
 * state in _stopSearchCom and portOnPolling.
 */
using Seltefen.Priv;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    public partial class ConnectionInfoPanel : UcConnectionInfoBase
    {
        /// <summary>
        /// One-shot guard. It is set just before code changes cmbPorte's selection, and
        /// cmbPorte_SelectionChanged clears it on the next event it receives, which it then
        /// ignores.
        /// </summary>
        private bool ignoreComboPorte = false;

        public ConnectionInfoPanel()
        {
            this.InitializeComponent();
            // The panel starts in label mode; the combo appears only after a right-click on the
            // button.
            this.vbCombo.Visibility = Visibility.Collapsed;
            this.lblStatus.Visibility = Visibility.Visible;
        }

        public override void Refresh()
        {
            // BeginInvoke returns at once and the update runs later on the UI thread. The modes
            // are tested by separate ifs, so a mode not listed here leaves the label and combo
            // untouched.
            this.Dispatcher.BeginInvoke(
                new Action(
                    () =>
                        {
                            if (Dispaccio.Instance.ViewModelOneInstance != null)
                            {
                                if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus != null)
                                {
                                    if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == Seltefen.EnumWorkingMode.Connected)
                                    {
                                        // In Connected mode the title is the translated prefix, a
                                        // colon and the Value of the listCom entry at
                                        // loopConnectionKey. The combo is moved to that same value
                                        // when it differs.
                                        this.lblStatus.lblTitle.Text = Dispaccio.Instance.GetTranslation("txt_003") + " : " + this.listCom[this.loopConnectionKey].Value;
                                        if (this.cmbPorte.SelectedValue.ToString() != this.listCom[this.loopConnectionKey].Value)
                                        {
                                            // Set before the assignment so the selection handler
                                            // does not treat this sync as a user choice and
                                            // restart the port search.
                                            this.ignoreComboPorte = true;
                                            this.cmbPorte.SelectedValue = this.listCom[this.loopConnectionKey].Value;
                                        }
                                    }

                                    if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == Seltefen.EnumWorkingMode.SearchingPort)
                                    {
                                        // While searching, the combo is reset to its first entry
                                        // so it no longer shows a port chosen earlier.
                                        this.lblStatus.lblTitle.Text = Dispaccio.Instance.GetTranslation(this.tradCodeConnectionStatus);
                                        this.ShowComboPort(this.tradCodeConnectionStatus);
                                        if (this.cmbPorte.SelectedIndex != 0)
                                        {
                                            this.ignoreComboPorte = true;
                                            this.cmbPorte.SelectedIndex = 0;
                                        }
                                    }

                                    if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == Seltefen.EnumWorkingMode.FileInput)
                                    {
                                        // With firmware missing, the title is cleared and
                                        // ShowComboPort is skipped; in both cases the combo goes
                                        // back to index 0.
                                        if (Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareMissed)
                                        {
                                            this.lblStatus.lblTitle.Text = string.Empty;
                                        }
                                        else
                                        {
                                            this.lblStatus.lblTitle.Text = Dispaccio.Instance.GetTranslation("txt_012");
                                            this.ShowComboPort("txt_012");
                                        }

                                        if (this.cmbPorte.SelectedIndex != 0)
                                        {
                                            this.ignoreComboPorte = true;
                                            this.cmbPorte.SelectedIndex = 0;
                                        }
                                    }

                                    if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == Seltefen.EnumWorkingMode.Firmware)
                                    {
                                        this.lblStatus.lblTitle.Text = Dispaccio.Instance.GetTranslation("txt_482");
                                        this.ShowComboPort("txt_482");
                                    }
                                }
                            }
                        }));
        }

        /// <summary>
        /// Only sets the status title: an empty code gives the translation of txt_001, and any
        /// other code gives its own translation. Dispatcher.Invoke waits until the UI thread has
        /// run the update, and runs it directly when already on that thread, as when called from
        /// Refresh.
        /// </summary>
        public override void ShowComboPort(string changeStatus)
        {
            if (changeStatus == string.Empty)
            {
                this.Dispatcher.Invoke(
                new Action(
                    () =>
                    {
                        this.lblStatus.lblTitle.Text = Dispaccio.Instance.GetTranslation("txt_001");
                    }));
            }
            else
            {
                this.Dispatcher.Invoke(
                new Action(
                    () =>
                    {
                        this.lblStatus.lblTitle.Text = Dispaccio.Instance.GetTranslation(changeStatus);
                    }));
            }
        }

        private void UcConnectionInfoBase_Loaded(object sender, RoutedEventArgs e)
        {
            // The first Loaded starts the port search, and later Loaded events only refresh the
            // texts. loaded is set before the design-mode check, so the designer never starts a
            // search.
            if (!this.loaded)
            {
                this.loaded = true;
                this.lblStatus.lblTitle.Text = Dispaccio.Instance.GetTranslation("txt_004");
                if (DesignerProperties.GetIsInDesignMode(this))
                {
                    return;
                }

                this.startThreadFindPort();
            }
            else
            {
                this.Refresh();
            }
        }

        public override void ShowPB1()
        {
        }

        public override void HidePB1()
        {
        }

        public override void SetActiveConnectionInfo()
        {
            // The search is marked stopped before the port is saved, so a later combo selection
            // passes the check in cmbPorte_SelectionChanged.
            base.SetActiveConnectionInfo();
            this._stopSearchCom = true;
            this.SaveConnPort();
        }

        public override void UpdatePortList()
        {
            // ItemsSource is cleared and set again so the ComboBox rebuilds its items even when
            // listCom is the same list instance. The index 0 selection is not flagged by
            // ignoreComboPorte, so cmbPorte_SelectionChanged handles it under its own checks.
            this.Dispatcher.Invoke(new Action(() =>
                                         {
                                             this.cmbPorte.ItemsSource = null;
                                             this.cmbPorte.ItemsSource = this.listCom;
                                             this.cmbPorte.SelectedIndex = 0;
                                         }));
        }

        public override void UpdateLabelStatus(string tx)
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                this.lblStatus.lblTitle.Text = tx;
            }));
        }

        private void ucPulsanteImg_OnBtnClick(object sender, EventArgs e)
        {
            // A left click returns to label mode and toggles the search: when not connected it
            // clears portOnPolling and starts a new search; when connected it stops communication
            // and marks the search stopped.
            this.vbCombo.Visibility = Visibility.Collapsed;
            this.lblStatus.Visibility = Visibility.Visible;

            this.OnlyPolling = false;

            if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode != Seltefen.EnumWorkingMode.Connected)
            {
                this.portOnPolling = string.Empty;
                this.startThreadFindPort();
            }
            else
            {
                if (Dispaccio.Instance.MotoreComunicazione != null)
                {
                    Dispaccio.Instance.MotoreComunicazione.ComunicationStop(true);
                    this.lblStatus.lblTitle.Text = Dispaccio.Instance.GetTranslation("txt_001");
                }

                this._stopSearchCom = true;
            }
        }

        private void cmbPorte_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The checks run in order: a pending ignoreComboPorte is consumed first, a null item
            // (as while ItemsSource is reset) is skipped, and nothing happens while a search is
            // still running.
            if (this.ignoreComboPorte)
            {
                this.ignoreComboPorte = false;
                return;
            }

            if (this.cmbPorte.SelectedItem == null)
            {
                return;
            }

            if (!this._stopSearchCom)
            {
                return;
            }

            // listCom entries are string pairs: the Key drives the search and the Value is what
            // Refresh shows.
            KeyValuePair<string, string> k = (KeyValuePair<string, string>)this.cmbPorte.SelectedItem;

            this.vbCombo.Visibility = Visibility.Collapsed;
            this.lblStatus.Visibility = Visibility.Visible;

            // Any open port is stopped and closed first, so the new search does not start while
            // the previous connection still holds the port.
            if (Dispaccio.Instance.MotoreComunicazione != null)
            {
                if (Dispaccio.Instance.MotoreComunicazione.PortOpen())
                {
                    Dispaccio.Instance.MotoreComunicazione.ComunicationStop(true);
                    Dispaccio.Instance.MotoreComunicazione.PortClose();
                }
            }

            // A key of "0" only closes the port and leaves the search stopped. Any other key
            // becomes portOnPolling and restarts the search with _stopSearchCom cleared, so
            // further selections are ignored until it stops again.
            if (k.Key != "0")
            {
                this._stopSearchCom = false;
                this.portOnPolling = k.Key;
                this.startThreadFindPort();
            }
        }
        private void ucPulsanteImg_OnBtnPreviewMouseRightButtonDown(object sender, EventArgs e)
        {
            // Right-click swaps which of the combo and the status label is visible; exactly one of
            // them is shown after each toggle.
            if (this.vbCombo.Visibility == Visibility.Visible)
            {
                this.vbCombo.Visibility = Visibility.Collapsed;
                this.lblStatus.Visibility = Visibility.Visible;
            }
            else
            {
                this.vbCombo.Visibility = Visibility.Visible;
                this.lblStatus.Visibility = Visibility.Collapsed;
            }
        }

    }
}
