/*
 * Connection status control that mirrors the shared ApplicationStatus working mode into a status
 * label and a connect toggle, and drives the base class port search. Checking the toggle starts
 * startThreadFindPort, and unchecking it stops the communication engine and sets _stopSearchCom.
 * The overrides may be called from the search thread, so each one moves its UI work onto the UI
 * thread through the Dispatcher. Label writes copy the new text into
 * ApplicationStatus.ConnectionStatusString so the view model matches what is shown.
 */
using Seltefen;
using Seltefen.Priv;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;

namespace GalneLix
{
    public partial class UcConnectionInfo_01 : UcConnectionInfoBase
    {
        public UcConnectionInfo_01()
        {
            InitializeComponent();
        }

        public override void Refresh()
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (Dispaccio.Instance.ViewModelOneInstance != null)
                {
                    if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus != null)
                    {
                        if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.ONLINE)
                        {
                            // The text is the translated prefix joined to the value of the listCom
                            // entry selected by loopConnectionKey, both of which come from the
                            // base class.
                            lblStatus.lblTitle.Text = Dispaccio.Instance.GetTranslation("txt_003") + " : " + listCom[loopConnectionKey].Value;
                            ckConnetti.Content = Dispaccio.Instance.GetTranslation("txt_008");
                            ckConnetti.IsChecked = true;
                        }

                        if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.OFFLINE)
                        {
                            lblStatus.lblTitle.Text = Dispaccio.Instance.GetTranslation(tradCodeConnectionStatus);
                            ckConnetti.Content = Dispaccio.Instance.GetTranslation("txt_007");
                            ckConnetti.IsChecked = false;
                            // ShowComboPort unchecks the toggle and rewrites the label again from
                            // the same key. Its Dispatcher.Invoke calls run inline here because
                            // this delegate is already on the UI thread.
                            ShowComboPort(tradCodeConnectionStatus);

                        }
                        if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.ALIVE)
                        {
                            lblStatus.lblTitle.Text = Dispaccio.Instance.GetTranslation("txt_012");
                            ckConnetti.Content = Dispaccio.Instance.GetTranslation("txt_007");
                            ckConnetti.IsChecked = false;
                            ShowComboPort("txt_012");
                        }

                        Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.ConnectionStatusString = lblStatus.lblTitle.Text;
                    }
                }


            }));

        }
        /// <summary>
        /// A toggle's IsChecked has already flipped when Click fires, so this branch acts on the
        /// state the user just chose.
        /// </summary>
        public void ckConnetti_Click(object sender, RoutedEventArgs e)
        {
            if (ckConnetti.IsChecked == true)
            {
                OnlyPolling = false;
                startThreadFindPort();
            }
            else
            {
                // With no communication engine, only the stop flag below is set, and the label and
                // toggle text are left as they are.
                if (Dispaccio.Instance.MotoreComunicazione != null)
                {
                    Dispaccio.Instance.MotoreComunicazione.ComunicationStop(true);
                    ckConnetti.Content = Dispaccio.Instance.GetTranslation("txt_007");
                    lblStatus.lblTitle.Text = Dispaccio.Instance.GetTranslation("txt_001");
                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.ConnectionStatusString = lblStatus.lblTitle.Text;
                    ShowComboPort(string.Empty);
                }

                // Set whether or not an engine exists, so any port search still running is told to
                // stop.
                _stopSearchCom = true;
            }
        }
        /// <summary>
        /// This variant has no port combo, so the method only resets the toggle and label. An empty
        /// changeStatus selects the "txt_001" key, and any other value is used as the key:
        /// ShowComboPort("txt_012") shows GetTranslation("txt_012").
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

            // The translation is resolved on the calling thread, and only the assignment runs
            // through the final Invoke.
            string _tt = string.Empty;
            if (changeStatus == string.Empty)
            {
                _tt = Dispaccio.Instance.GetTranslation("txt_001");
            }
            else
            {
                _tt = Dispaccio.Instance.GetTranslation(changeStatus);
            }

            Dispatcher.Invoke(new Action(() =>
            {
                lblStatus.lblTitle.Text = _tt;
                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.ConnectionStatusString = lblStatus.lblTitle.Text;
            }));
        }
        /// <summary>
        /// WPF can raise Loaded again when the control re-enters the visual tree, so the loaded
        /// flag limits initialisation and the automatic port search to the first load. Later loads
        /// only Refresh.
        /// </summary>
        private void UcConnectionInfoBase_Loaded(object sender, RoutedEventArgs e)
        {
            if (!loaded)
            {
                loaded = true;

                lblStatus.lblTitle.Text = Dispaccio.Instance.GetTranslation("txt_004");
                ckConnetti.Content = Dispaccio.Instance.GetTranslation("txt_007");
                // The toggle starts checked because a search begins straight away.
                ckConnetti.IsChecked = true;

                // In the designer, the initial texts are shown but no search thread is started.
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
                // Collapsed also removes the bar's space from the layout.
                StatusProgressBar.Visibility = Visibility.Collapsed;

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
        /// The base is updated first. Then the search is told to stop, the port is saved with
        /// SaveConnPort, and the toggle is shown checked.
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

            Dispatcher.Invoke(new Action(() =>
            {
                ckConnetti.IsChecked = true;
            }));
        }

        /// <summary>
        /// The text is shown exactly as given, without translation, and is also copied to
        /// ConnectionStatusString.
        /// </summary>
        public override void UpdateLabelStatus(string tx)
        {
            Dispatcher.Invoke(new Action(() =>
            {
                lblStatus.lblTitle.Text = tx;
                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.ConnectionStatusString = lblStatus.lblTitle.Text;
            }));
        }

        /// <summary>
        /// This variant has no port combo box, so there is no selection to reset.
        /// </summary>
        public override void ResetComboSelection()
        {
            
        }
    }
}
