/*
 * Shows the distribution logo, the flag of the language in use, a firmware-update label and a
 * key-warning area, all read from the shared dispatcher singleton. The Loaded handler sets the
 * logo and the flag. Refresh picks the label's text code from the working mode and the firmware
 * manager, refreshes the child labels, toggles the warning grid and reloads the flag.
 */
using Seltefen;
using Seltefen.Priv;
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per ucECUinfo_02.xaml
    /// </summary>
    public partial class ucECUinfo_02 : UserControl,IRefresh
    {

        #region Constructor

        public ucECUinfo_02()
        {
            InitializeComponent();
        }
        #endregion Constructor

        #region Events
        private void UserControl_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            BitmapImage bi3 = new BitmapImage();
            // The logo arrives as a byte array and is decoded from an in-memory stream, which has
            // to be assigned between BeginInit and EndInit for the image to use it.
            MemoryStream memStream = new MemoryStream(Dispaccio.Instance.DistributionInUse.Logo);
            bi3.BeginInit();
            bi3.StreamSource = memStream;
            bi3.EndInit();
            this.LogoImage.Source = bi3;
            if (Dispaccio.Instance.DictionarInUse.ImgName != null && Dispaccio.Instance.DictionarInUse.ImgName != string.Empty)
            {
                string assemblyName = Assembly.GetExecutingAssembly().GetName().Name;
                Uri uri = new Uri(@"pack://application:,,,/" + assemblyName + ";component/Img/" + Dispaccio.Instance.DictionarInUse.ImgName);

                // If the flag image cannot be created from its pack URI, the error is swallowed
                // and the flag keeps whatever source it already had.
                try
                {
                    BitmapImage SourceImage = new BitmapImage(uri);
                lng.Source = SourceImage;
            }
                catch
                {
                }
        }
        }


        public void Refresh()
        {
            // The work is queued on the control's UI thread and Refresh returns before it runs, so
            // callers on other threads can invoke it.
            Dispatcher.BeginInvoke(new Action(delegate
            {

                // This block checks the view model for null, and so does the key-warning
                // check below.
                if (Dispaccio.Instance.ViewModelOneInstance != null)
                {
                    if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.EmulationMode)
                    {
                        lblFirmUpdate.TradCode = "txt_595";
                    }
                    else
                    {
                        // Outside emulation mode, an upgrade maps to txt_018 and a downgrade to
                        // txt_017; any other update type falls through to the date test below.
                        switch (Dispaccio.Instance.ViewModelOneInstance.FirmManager.UpdateFirmwareType)
                        {
                            case EnumFirmwareUpdateType.Upgrade:
                                lblFirmUpdate.TradCode = "txt_018";
                                break;
                            case EnumFirmwareUpdateType.Downgrade:
                                lblFirmUpdate.TradCode = "txt_017";
                                break;
                            default:
                                // txt_494 needs all three conditions: AutoScanner mode, a known
                                // latest firmware, and a read date later than that firmware's
                                // Date. For example, an AutoScanner session with FirmwareLastAvail
                                // null ends at txt_019.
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
                // These two refreshes run even when the view model is null, and they run after any
                // new text code has been set.
                lblFirmUpdate.Refresh();
                lastAccess.Refresh();
                if (Dispaccio.Instance.ViewModelOneInstance != null)
                {
                // The warning grid is shown only while the working mode equals the enum's default
                // value; any other mode hides it.
                if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode != default(EnumWorkingMode))
                {
                    gridWarningKey.Visibility = Visibility.Hidden;
                }
                else
                {
                    gridWarningKey.Visibility = Visibility.Visible;
                }
                }

                // The flag is reloaded on every refresh, so a change of the language in use shows
                // here without reloading the control.
                if (Dispaccio.Instance.DictionarInUse.ImgName != null && Dispaccio.Instance.DictionarInUse.ImgName != string.Empty)
                {
                    string assemblyName = Assembly.GetExecutingAssembly().GetName().Name;
                    Uri uri = new Uri(@"pack://application:,,,/" + assemblyName + ";component/Img/" + Dispaccio.Instance.DictionarInUse.ImgName);

                    try
                    {
                        BitmapImage SourceImage = new BitmapImage(uri);
                    lng.Source = SourceImage;
                }
                    catch
                    {
                    }
            }
            }));
        }
        #endregion Events
    }
}
