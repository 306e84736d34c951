/*
 * Connection status control with a port combo (cmbPorte) that is bound to the base class listCom
 * list, a status label and a connect toggle. Connecting hides the combo and starts the base port
 * search. Disconnecting or losing the connection shows the combo again so a port can be picked by
 * hand. Choosing an entry while the toggle is unchecked either polls that port or closes the open
 * one. UI changes requested from other threads are marshalled through the Dispatcher, and Refresh
 * uses BeginInvoke so its caller does not block.
 */
using Seltefen;
using Seltefen.Priv;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;

namespace GalneLix
{
    public partial class UcConnectionInfo_02 : UcConnectionInfoBase
    {
        public UcConnectionInfo_02()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Asynchronous refresh. When loaded and the first combo entry is selected, the port list
        /// is rebuilt before the mode-specific texts are applied. A mode matching none of the three
        /// checks changes only the combo caption.
        /// </summary>
        public override void Refresh()
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (Dispaccio.Instance.ViewModelOneInstance != null && Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus != null)
                {

                    if (loaded && cmbPorte.SelectedIndex == 0)
                        CreatePortList();

                    lblConnetti.Content = Dispaccio.Instance.GetTranslation("txt_002");

                    if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.ONLINE)
                    {
                        // The shown port is the value of the listCom entry selected by
                        // loopConnectionKey.
                        lblStatus.Content = Dispaccio.Instance.GetTranslation("txt_003") + " : " + listCom[loopConnectionKey].Value;
                        ckConnetti.Content = Dispaccio.Instance.GetTranslation("txt_008");
                        ckConnetti.IsChecked = true;
                    }

                    if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.OFFLINE)
                    {
                        lblStatus.Content = Dispaccio.Instance.GetTranslation(tradCodeConnectionStatus);
                        ckConnetti.Content = Dispaccio.Instance.GetTranslation("txt_007");
                        ckConnetti.IsChecked = false;
                        // ShowComboPort repeats the toggle reset, re-shows the combo and label,
                        // and sleeps 200 ms before setting the label text.
                        ShowComboPort(tradCodeConnectionStatus);

                    }
                    if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.ALIVE)
                    {
                        lblStatus.Content = Dispaccio.Instance.GetTranslation("txt_012");
                        ckConnetti.Content = Dispaccio.Instance.GetTranslation("txt_007");
                        ckConnetti.IsChecked = false;
                        ShowComboPort("txt_012");
                    }
                }
            }));

        }
        /// <summary>
        /// OnlyPolling is cleared for both directions. When connecting, the combo is hidden while
        /// the search runs. When disconnecting, ShowComboPort brings it back.
        /// </summary>
        protected virtual void ckConnetti_Click(object sender, RoutedEventArgs e)
        {
            OnlyPolling = false;

            if (ckConnetti.IsChecked == true)
            {
                cmbPorte.Visibility = Visibility.Collapsed;
                lblConnetti.Visibility = Visibility.Collapsed;
                startThreadFindPort();
            }
            else
            {
                if (Dispaccio.Instance.MotoreComunicazione != null)
                {
                    Dispaccio.Instance.MotoreComunicazione.ComunicationStop(true);
                    ckConnetti.Content = Dispaccio.Instance.GetTranslation("txt_007");
                    lblStatus.Content = Dispaccio.Instance.GetTranslation("txt_001");
                    // Called from the UI thread, so the Invoke calls inside ShowComboPort run
                    // inline.
                    ShowComboPort(string.Empty);
                }

                // Set even when no engine exists, so a running search is stopped.
                _stopSearchCom = true;
            }
        }
        /// <summary>
        /// Unchecks the toggle and shows the combo and its caption. The status shows the "txt_001"
        /// translation for an empty changeStatus, and otherwise the translation of changeStatus
        /// itself.
        /// </summary>
        public override void ShowComboPort(string changeStatus)
        {
            Dispatcher.Invoke(new Action(() =>
            {
                ckConnetti.IsChecked = false;

            }));

            Dispatcher.Invoke(new Action(() =>
            {
                ckConnetti.Content = Dispaccio.Instance.GetTranslation("txt_007");
            }));

            Dispatcher.Invoke(new Action(() =>
            {
                cmbPorte.Visibility = Visibility.Visible;

            }));

            Dispatcher.Invoke(new Action(() =>
            {
                lblConnetti.Visibility = Visibility.Visible;

            }));

            if (changeStatus == string.Empty)
            {
                Dispatcher.Invoke(new Action(() =>
                {
                    lblStatus.Content = Dispaccio.Instance.GetTranslation("txt_001");

                }));
            }
            else
            {
                Dispatcher.Invoke(new Action(() =>
                {
                    // The sleep runs inside the UI-thread delegate, so the UI thread pauses 200 ms
                    // before the label changes.
                    System.Threading.Thread.Sleep(200);

                    lblStatus.Content = Dispaccio.Instance.GetTranslation(changeStatus);

                }));
            }
        }

        /// <summary>
        /// Setting ItemsSource to null or to a new list can raise this handler with no selection,
        /// which the null check skips.
        /// </summary>
        private void cmbPorte_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cmbPorte.SelectedItem == null)
            {
                return;
            }

            // The items are listCom entries, so each selection unboxes to a key/value pair of
            // strings.
            KeyValuePair<string, string> kp1 = (KeyValuePair<string, string>)cmbPorte.SelectedItem;

            // While the toggle is checked, a search or connection owns the port, so selections are
            // ignored.
            if (ckConnetti.IsChecked == false)
            {
                OnlyPolling = false;

                // Any key other than "0" becomes portOnPolling, the stop flag is cleared, and a
                // search starts on that port. Key "0" stops communication and closes the port, but
                // only if PortOpen reports it open.
                if (kp1.Key != "0")
                {
                    _stopSearchCom = false;

                    portOnPolling = kp1.Key;

                    startThreadFindPort();
                }
                else
                {
                    if (Dispaccio.Instance.MotoreComunicazione != null)
                    {
                        if (Dispaccio.Instance.MotoreComunicazione.PortOpen())
                        {
                            Dispaccio.Instance.MotoreComunicazione.ComunicationStop(true);
                            Dispaccio.Instance.MotoreComunicazione.PortClose();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loaded can fire more than once. Only the first load sets the initial texts, hides the
        /// combo while the automatic search runs, and starts that search, except in the designer.
        /// Later loads only Refresh.
        /// </summary>
        private void UcConnectionInfoBase_Loaded(object sender, RoutedEventArgs e)
        {
            if (!loaded)
            {
                loaded = true;

                lblConnetti.Content = Dispaccio.Instance.GetTranslation("txt_002");
                lblStatus.Content = Dispaccio.Instance.GetTranslation("txt_004");
                ckConnetti.Content = Dispaccio.Instance.GetTranslation("txt_007");
                ckConnetti.IsChecked = true;

                cmbPorte.Visibility = Visibility.Collapsed;
                lblConnetti.Visibility = Visibility.Collapsed;

                if (DesignerProperties.GetIsInDesignMode(this))
                {
                    return;
                }

                startThreadFindPort();
            }
            else
            {
                Refresh();
            }
        }

        public override void ShowPB1()
        {
            Dispatcher.Invoke(new Action(() =>
            {
                StatusProgressBar.Visibility = Visibility.Visible;

            }));
        }

        public override void HidePB1()
        {
            Dispatcher.Invoke(new Action(() =>
            {
                // Hidden keeps the bar's layout space, so the surrounding controls do not shift.
                StatusProgressBar.Visibility = Visibility.Hidden;

            }));
        }

        public override void AggCkConnetti()
        {
            Dispatcher.Invoke(new Action(() =>
            {
                ckConnetti.Content = Dispaccio.Instance.GetTranslation("txt_007");
            }));
        }

        /// <summary>
        /// The base is updated, the search is stopped, and the port is saved first. The combo,
        /// caption and toggle are then changed only if the combo was showing.
        /// </summary>
        public override void SetActiveConnectionInfo()
        {
            base.SetActiveConnectionInfo();

            Dispatcher.Invoke(new Action(() =>
            {
                ckConnetti.Content = Dispaccio.Instance.GetTranslation("txt_008");
            }));

            _stopSearchCom = true;

            SaveConnPort();

            if (cmbPorte.Visibility == Visibility.Visible)
            {
                Dispatcher.Invoke(new Action(() =>
                {
                    cmbPorte.Visibility = Visibility.Collapsed;
                }));

                Dispatcher.Invoke(new Action(() =>
                {
                    lblConnetti.Visibility = Visibility.Collapsed;
                }));

                Dispatcher.Invoke(new Action(() =>
                {
                    ckConnetti.IsChecked = true;
                }));
            }
        }

        /// <summary>
        /// Clearing ItemsSource first makes the combo rebind even when listCom is the same list
        /// instance. Selecting index 0 raises SelectionChanged, which acts on the first entry if
        /// the toggle is unchecked.
        /// </summary>
        public override void UpdatePortList()
        {
            Dispatcher.Invoke(new Action(() =>
            {
                cmbPorte.ItemsSource = null;
                cmbPorte.ItemsSource = listCom;
                cmbPorte.SelectedIndex = 0;
            }));
        }

        /// <summary>
        /// The text is shown as given, without translation.
        /// </summary>
        public override void UpdateLabelStatus(string tx)
        {
            Dispatcher.Invoke(new Action(() =>
            {
                lblStatus.Content = tx;
            }));
        }

        /// <summary>
        /// Selecting index 0 raises SelectionChanged, so with the toggle unchecked the handler acts
        /// on the first entry's key.
        /// </summary>
        public override void ResetComboSelection()
        {
            Dispatcher.Invoke(new Action(() =>
            {
                cmbPorte.SelectedIndex = 0;
            }));
        }
    }
}
