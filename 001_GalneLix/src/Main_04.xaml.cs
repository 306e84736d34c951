/*
 * Shows or hides gridWarningKey according to the working mode and the hardware of the firmware in
 * use. In MicroBoot mode the grid is always shown. In any other mode it is shown only when NCil
 * exceeds 6, but only once a mask has been read.
 */
using Seltefen;
using Seltefen.Priv;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for Main_04.xaml
    /// </summary>
    public partial class Main_04 : UserControl, IRefresh
    {
        public Main_04()
        {
            this.InitializeComponent();
        }
        #region Public methods
        public virtual void Refresh()
        {

            if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode != EnumWorkingMode.MicroBoot)
            {
                // While MaskRead is null the visibility is left unchanged. It keeps whatever state
                // an earlier Refresh or the XAML set.
                if (Dispaccio.Instance.ViewModelOneInstance.FirmManager.MaskRead != null)
                {
                    // For example, NCil 8 shows the grid, while 6 or 4 hides it.
                    if (Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse.Hardware.NCil > 6)
                    {
                        this.gridWarningKey.Visibility = System.Windows.Visibility.Visible;
                    }
                    else
                    {
                        this.gridWarningKey.Visibility = System.Windows.Visibility.Hidden;
                    }
                }
            }
            else
            {
                this.gridWarningKey.Visibility = System.Windows.Visibility.Visible;
            }
        }
        #endregion
    }
}
