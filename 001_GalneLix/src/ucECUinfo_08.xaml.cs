/*
 * Control that picks a translation code for its firmware-update label from the application's
 * working mode and the firmware manager's state. It then refreshes the label and the last-access
 * display. Refresh can be called from any thread, because it queues its work on the UI dispatcher.
 */
using Seltefen;
using Seltefen.Priv;
using System;
using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per ucECUinfo_08.xaml
    /// </summary>
    public partial class ucECUinfo_08 : UserControl, IRefresh
    {
        public ucECUinfo_08()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// BeginInvoke queues the work and returns at once, so the label changes only after the
        /// caller has moved on.
        /// </summary>
        public void Refresh()
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                // If the view model is null, the label keeps its current code, but both displays
                // below are still refreshed.
                if (Dispaccio.Instance.ViewModelOneInstance != null)
                {
                    // The MASTER_ERASE_FIRM mode takes priority, so txt_595 is shown whatever the
                    // update type.
                    if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.MASTER_ERASE_FIRM)
                    {
                        lblFirmUpdate.TradCode = "txt_595";
                    }
                    else
                    {
                        // OS maps to txt_018 and KERNEL to txt_017; NONE and any other value go
                        // through the date check.
                        switch (Dispaccio.Instance.ViewModelOneInstance.FirmManager.UpdateFirmwareType)
                        {
                            case EnumFirmwareUpdateType.OS:
                                lblFirmUpdate.TradCode = "txt_018";
                                break;
                            case EnumFirmwareUpdateType.KERNEL:
                                lblFirmUpdate.TradCode = "txt_017";
                                break;
                            case EnumFirmwareUpdateType.NONE:
                            default:
                                // txt_494 is chosen only in READ_VIN mode, with a non-null
                                // FirmwareLastAvail whose Date is earlier than FirmwareReadDate.
                                // Every other case gets txt_019.
                                if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.READ_VIN && Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareLastAvail != null && Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareReadDate > Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareLastAvail.Date)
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
                lblFirmUpdate.Refresh();
                lastAccess.Refresh();
            }));
        }
    }
}
