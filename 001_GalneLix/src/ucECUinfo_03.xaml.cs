/*
 * Shows the distribution logo and a firmware-update label, together with a last-access label, and
 * recomputes the update label's text code whenever Refresh is called. The Loaded handler only sets
 * the logo. Refresh does its work on the UI thread, using the working mode and the firmware
 * manager from the shared view model.
 */
using Seltefen;
using Seltefen.Priv;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per ucECUinfo_03.xaml
    /// </summary>
    public partial class ucECUinfo_03 : UserControl, IRefresh
    {

        #region Constructor

        public ucECUinfo_03()
        {
            InitializeComponent();
        }
        #endregion Constructor

        #region Events
        private void UserControl_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            BitmapImage bi3 = new BitmapImage();
            // The logo bytes are wrapped in a memory stream, which has to be assigned between
            // BeginInit and EndInit.
            MemoryStream memStream = new MemoryStream(Dispaccio.Instance.DistributionInUse.Logo);
            bi3.BeginInit();
            bi3.StreamSource = memStream;
            bi3.EndInit();
            this.LogoImage.Source = bi3;
        }


        public void Refresh()
        {
            // The work is queued asynchronously on the UI thread, so Refresh may be called from
            // any thread and returns at once.
            Dispatcher.BeginInvoke(new Action(delegate
            {

                if (Dispaccio.Instance.ViewModelOneInstance != null)
                {
                // Emulation mode always shows txt_595, whatever the firmware manager reports.
                // Otherwise an upgrade gives txt_018 and a downgrade gives txt_017.
                if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.EmulationMode)
                    {
                        lblFirmUpdate.TradCode = "txt_595";
                    }
                    else
                    {
                        switch (Dispaccio.Instance.ViewModelOneInstance.FirmManager.UpdateFirmwareType)
                        {
                            case EnumFirmwareUpdateType.Upgrade:
                                lblFirmUpdate.TradCode = "txt_018";
                                break;
                            case EnumFirmwareUpdateType.Downgrade:
                                lblFirmUpdate.TradCode = "txt_017";
                                break;
                            default:
                                // In the remaining cases, txt_494 appears only in AutoScanner
                                // mode, with a known latest firmware whose Date is earlier than
                                // the read date; every other case gives txt_019.
                                if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.AutoScanner &&
                                    Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareLastAvail != null &&
                                    Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareReadDate > Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareLastAvail.Date)
                                {
                                    lblFirmUpdate.TradCode = "txt_494";
                                }
                                else
                                {
                                    lblFirmUpdate.TradCode = "txt_019";
                                }

                                break;
                        }
                    }
                }
                // Both child labels refresh even when the view model is null.
                lblFirmUpdate.Refresh();
                lastAccess.Refresh();
            }));

        }
     #endregion Events
    }
}
