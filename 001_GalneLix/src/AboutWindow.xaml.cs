/*
 * Fills the About dialog with the distribution name and the software, library and data versions.
 * It applies the shared window style when that resource exists. The license expiry row is shown
 * only when licensing is enabled and an expiry date has been set.
 */
using Seltefen.Priv;
using System.Windows;
using System.Windows.Controls;
using System;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per AboutWindow.xaml
    /// </summary>
    public partial class AboutWindow : Window
    {
        public AboutWindow()
        {
            InitializeComponent();

            TBoxDistribution.Text = Dispaccio.Instance.DistributionInUse.Name;
            TBoxVerSW.Text = Dispaccio.Instance.VersionSW.MajorMinorPatch; 
            TBoxVerDLL.Text = Dispaccio.Instance.VersionAutrDll.MajorMinorPatch;
            // Only the first ExtraInfoList entry is shown, so the list must hold at least one
            // entry when the window is built.
            TBoxVerData.Text = Dispaccio.Instance.ExtraInfoList[0].DataExpVersion;

            //
            // Se la finestra è in modo Dark applico il relativo stile
            //
            if (System.Windows.Application.Current.Resources["StyleWindow"] != null)
            {
                Style = System.Windows.Application.Current.Resources["StyleWindow"] as Style;
            }

            //
            // Data di scadenza licenza
            //
            if (Dispaccio.Instance.DistributionInUse.EnableLicense && Dispaccio.Instance.LicenseExpireDate != DateTime.MinValue)
            {
                GrdExpireDate.Visibility = Visibility.Visible;
                // Whole days left are rounded down, so an expiry 2.7 days ahead shows 2 and one
                // 0.3 days past shows -1.
                TBoxExpDate.Text = $@"{Dispaccio.Instance.LicenseExpireDate:yyyy-MM-dd} ({Math.Floor((Dispaccio.Instance.LicenseExpireDate - DateTime.Now).TotalDays)})";
            }
            else
            {
                GrdExpireDate.Visibility = Visibility.Hidden;
            }
        }
    }
}
