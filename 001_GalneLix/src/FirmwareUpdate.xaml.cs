/*
 * Runs a firmware update in a window that the user cannot close until the update ends or is
 * refused. On load it asks for a yes/no confirmation and then checks hardware conditions that may
 * block the update, showing an alert and closing when they do. When nothing blocks it, it starts
 * watching the Tag of the status label and of the progress bar, sends the firmware programming
 * command, and binds the progress bar's Tag to the manager's update type. The canClose flag ties
 * these steps to Window_Closing: it is set only where the window closes itself, on refusal or once
 * the update type reaches Completed.
 */
using Seltefen.Priv;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Seltefen;
using System.ComponentModel;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for FirmwareUpdate.xaml
    /// </summary>
    public partial class FirmwareUpdate : Window
    {
        /// <summary>
        /// Window_Closing cancels every close request while this is false, so each code path that
        /// closes the window sets it to true first.
        /// </summary>
        public bool canClose = false;
      
        public FirmwareUpdate()
        {
            InitializeComponent();

            // Both controls stay hidden until Window_Loaded; the label becomes visible only when
            // its Tag first changes.
            UpdateProgress.Visibility = Visibility.Hidden;
            lblAggStatus.Visibility = Visibility.Hidden;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Dispaccio.Instance.ViewModelOneInstance.FirmManager.ProgressTradCode = " "; // non riempio subito la notifica per evitare che non appena apro la finestra sia gia piena
            
            // Holds the user's answer first; the checks below can only turn it to false.
            Boolean retVal = true;
            canClose = false;

            UpdateProgress.Visibility = Visibility.Visible;
            retVal = Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_610"), (int)EnumButtonsType.SiNo);
            
            // When FirmwareMissed is true the hardware checks are skipped and retVal keeps the
            // user's answer.
            if (retVal && !Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareMissed)
            {
                // The two blocking cases exclude each other. Shared switch/serial hardware blocks
                // when PERIOD_GM exists with a value above 0 (for example 0 passes and 2.5
                // blocks). Otherwise the update is blocked only when VK_MASK exists and is true
                // and the hardware also needs the key off. The null checks come first so a missing
                // parameter counts as "not blocking".
                if (Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse.Hardware.HasSwitchAndSerialShared)
                {
                    if (Dispaccio.Instance.ViewModelOneInstance.PERIOD_GM!=null && Dispaccio.Instance.ViewModelOneInstance.PERIOD_GM.Exist && Dispaccio.Instance.ViewModelOneInstance.PERIOD_GM.ValueDouble > 0)
                    {
                        retVal = false;
                        Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_532"), true);
                    }
                }
                else if(Dispaccio.Instance.ViewModelOneInstance.VK_MASK!=null && Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool && Dispaccio.Instance.ViewModelOneInstance.VK_MASK.Exist && Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse.Hardware.UpdateNeedKeyOff)
                {
                    retVal = false;
                    Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_028"), true);
                }               
            }

            if (retVal)
            {
                // The label follows the step in progress, bound to its Tag, from the first one.
                DependencyPropertyDescriptor.FromProperty(FrameworkElement.TagProperty, typeof(ucLabel)).AddValueChanged(lblAggStatus, ProgressTradCodeChanged);
                Dispaccio.Instance.CommonUseIntance.ExecuteCommand("FUNC=#=ProgFirmware");

                // A OneWay binding, so the progress bar's Tag follows
                // FirmManager.UpdateFirmwareType (resolved against the window's DataContext) and
                // is never written back.
                UpdateProgress.SetBinding(ProgressBar.TagProperty, new Binding("FirmManager.UpdateFirmwareType") { Mode = BindingMode.OneWay });

                // A change of Tag raises no event of its own, so the descriptor's AddValueChanged
                // is how ChangeDataEvent hears of each new update type.
                DependencyPropertyDescriptor dependencyPropertyDescriptor = DependencyPropertyDescriptor.FromProperty(FrameworkElement.TagProperty, typeof(ProgressBar));
                if (dependencyPropertyDescriptor != null)
                {
                    dependencyPropertyDescriptor.AddValueChanged(UpdateProgress, ChangeDataEvent);

                }
            }
            else
            {
                // canClose must be set before Close, or Window_Closing would cancel this close
                // too.
                canClose = true;
                Close();
            }

        }

        private void ChangeDataEvent(object sender, EventArgs e)
        {
            // Tag holds the bound update type; only Completed ends the window, and every other
            // step leaves it open.
            EnumFirmwareUpdateType currentType = (EnumFirmwareUpdateType)UpdateProgress.Tag;

            if (currentType == EnumFirmwareUpdateType.Completed)
            {
                canClose = true;
                Close();
            }
        }

        /// <summary>
        /// The label shows the translation of the update step the bound ProgressTradCode names,
        /// from the first step on.
        /// </summary>
        private void ProgressTradCodeChanged(object sender, EventArgs e)
        {
            lblAggStatus.Visibility = Visibility.Visible;
            // TradCode is copied from the Tag on every change, then Refresh is called so the label
            // picks up the new code.
            lblAggStatus.TradCode = (string)lblAggStatus.Tag;
            lblAggStatus.Refresh();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Cancelling here stops the title-bar button or Alt+F4 from closing the window during
            // the update.
            if (canClose == false)
            {
                e.Cancel = true;
            }
        }
    }


}
