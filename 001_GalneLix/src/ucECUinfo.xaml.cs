/*
 * Shows the distribution logo and picks the translation code for the firmware-update label from
 * the application working mode and the firmware manager's state. The logo is built once when the
 * control loads. The label code is recomputed on each Refresh call, which then tells the label
 * itself to refresh.
 */
using Seltefen;
using Seltefen.Models;
using Seltefen.Priv;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for ucECUinfo.xaml
    /// </summary>
    public partial class ucECUinfo : UserControl, IRefresh
    {
        public ucECUinfo()
        {
            InitializeComponent();
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            BitmapImage src = new BitmapImage();
            // The logo bytes are wrapped in a stream, and WPF only reads StreamSource while the
            // image is between BeginInit and EndInit.
            MemoryStream stream = new MemoryStream(Dispaccio.Instance.DistributionInUse.Logo);

            src.BeginInit();
            src.StreamSource = stream;
            src.EndInit();
            img1.Source = src;
        }
        public void Refresh()
        {
            if(Dispaccio.Instance.ViewModelOneInstance != null)
            {
                if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.preCre)
                {
                    lblFirmUpdate.TradCode = "txt_595";
                }
                else
                {
                    switch (Dispaccio.Instance.ViewModelOneInstance.FirmManager.UpdateFirmwareType)
                    {
                        case EnumFirmwareUpdateType.FirmwareUpdate:
                            lblFirmUpdate.TradCode = "txt_018";
                            break;
                        case EnumFirmwareUpdateType.CalibrationUpdate:
                            lblFirmUpdate.TradCode = "txt_017";
                            break;
                        default:
                            bool isCore = Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.Core;
                            // If FirmwareLastAvail is null, this lifted comparison is false, so
                            // the label falls back to txt_019.
                            bool isNewer = Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareReadDate > (Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareLastAvail?.Date);
                            if (isCore && isNewer)
                                lblFirmUpdate.TradCode = "txt_494";
                            else
                                lblFirmUpdate.TradCode = "txt_019";
                            break;
                    }
                }
            }
            lblFirmUpdate.Refresh();
        }
    }
}
