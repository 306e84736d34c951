/*
 * Offers the kit list as combobox options and writes the chosen kit's configuration. Calculate
 * derives the current kit number from the firmware manager's kit code. SetValore asks for
 * confirmation unless the ECU reads as clean, then either re-raises the CONFIG_ECU change event
 * after a delay or runs the kit write on a background thread behind an update message.
 */
using System;
using Seltefen.Common;
using Seltefen.Models;
using Seltefen.Priv;
using Sentry;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Seltefen
{
	/// <summary>
	/// Description of ParametroEx_Kit.
	/// </summary>
	public class ParametroEx_Kit: ParametroEx
    {
		public ParametroEx_Kit()
		{
			Description = "txt_016";
			ParaNameList.Add("CONFIG_ECU");
			Init(); 
			SetOptions();
		}

        /// <summary>
        /// Keys are CodKit values and labels are kit names; a duplicate CodKit would make
        /// Dictionary.Add throw.
        /// </summary>
        public override void SetOptions()
        {
            if (Options == null)
                Options = new Dictionary<object, ComboboxItemDefinition>();
            Options.Clear();
            foreach (Kit item in Dispaccio.Instance.KitList)
                Options.Add(item.CodKit, new ComboboxItemDefinition(item.Name));
        }

        protected override void Calculate()
        {
            string kitcode = Dispaccio.Instance.ViewModelOneInstance.FirmManager.KitCodKit;
            // Only the text before the first space is converted, so a code "1234 ABC" gives 1234.
            if (kitcode.Contains(" "))
                kitcode = kitcode.Substring(0, kitcode.IndexOf(" "));

			ValueInternal = kitcode.ToInt32();
        }

		private void ResetValue()
		{
			// Waits 300 ms, then re-raises the CONFIG_ECU change event if that message parameter
			// exists.
			Thread.Sleep(300);
			MessageParameter ptmp = Dispaccio.Instance.GetMessageParameter ("CONFIG_ECU");
            if (ptmp.Exist()) ptmp.DoChangeEvent(true);
		}

        /// <summary>
        /// Valore di uscita dalla DGL dell'input dell'utente
        /// </summary>
        public int DglResut { get; set; }

        /// <summary>
        /// Funzione pubblica di impostazione del valore del parametro aggiornando l'ECU
        /// </summary>
        /// <param name="Key">Chiave dell'opzione selezionata dalla ComboBox</param>
		public override void SetValore(object Key)
		{
            // An ECU_VERGINE of 255 or 0 counts as clean and needs no confirmation; any other
            // value asks with txt_492.
            bool cleanECU = Dispaccio.Instance.ViewModelOneInstance.ECU_VERGINE.Value.ToInt32() == 255 || Dispaccio.Instance.ViewModelOneInstance.ECU_VERGINE.Value.ToInt32() == 0;
            bool canWrite = cleanECU;
            if (!canWrite && Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_492")))
                canWrite = true;

            // Even after confirmation, writing is refused while VK_MASK is set, the firmware is
            // not updating and the software is not offline.
            if (canWrite && Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool
                && !Dispaccio.Instance.ViewModelOneInstance.FirmManager.IsUpdatingFirmware
                && Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode != EnumWorkingMode.Offline)
            {
                canWrite = false;
                Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_028"), true);
            }

            if (!canWrite)
            {
                Thread th = new Thread(ResetValue);
                th.SetApartmentState(ApartmentState.STA);
                th.IsBackground = true;
                th.Start();
            }
            else
            {
                Shared shared = new Shared();

                // The update message is made not closable before the thread starts; the thread
                // later closes the FirmwareUpdateReqConfig window with "OK".
                Dispaccio.Instance.CommonUseIntance.CanCloseUpdateMessage = false;
                Dispaccio.Instance.CommonUseIntance.UpdateMSGShow();
                Thread AsincThread = new Thread(() =>
                {
                    // In order, it writes the kit data, calls SetKey_Official(1), closes the
                    // window and refreshes the main window.
                    shared.PrepareAndWriteKitData(Key.ToString());

                    shared.SetKey_Official(1);
                    Dispaccio.Instance.CommonUseIntance.CloseWindow("FirmwareUpdateReqConfig", "OK");

                    Dispaccio.Instance.CommonUseIntance.RefreshMainWindow(true);

                    // cleanECU was captured before the write. An ECU_VERGINE re-read that is no
                    // longer 255 or 0 marks a first configuration, which is sent to Sentry as an
                    // info message with the pressure sensor and kit code tags.
                    if (cleanECU && Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.Online)
                    {
                        int ecuVersion = Dispaccio.Instance.ViewModelOneInstance.ECU_VERGINE.Value.ToInt32();
                        if (ecuVersion != 255 && ecuVersion != 0)
                        {
                            SentrySdk.CaptureMessage("ECU default first initialization", scope =>
                            {
                                scope.SetTag("log.type", "ecu.default.first");
                                scope.SetTag("ecu.default.first", true.ToString());
                                scope.SetTag("ecu.default.gaspsens", Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SelectedPressureSensor.ToString());
                                scope.SetTag("ecu.default.kitcode", Key.ToString());
                            }, SentryLevel.Info);
                        }
                    }
                });

                AsincThread.SetApartmentState(ApartmentState.STA);
                AsincThread.IsBackground = true;
                AsincThread.Priority = System.Threading.ThreadPriority.Highest;
                AsincThread.Start();
            }

		}

        /// <summary>
        /// Re-applies the current Value through the same checks and write path.
        /// </summary>
        public void SetCurrValore()
        {
            SetValore(Value);
        }

        public override string ValueMeasure
        {
            get
            {
                // A default KeyValuePair has a null Key, which marks a Value with no matching
                // option and returns an empty string.
                KeyValuePair<object, ComboboxItemDefinition> item = Options.FirstOrDefault(x => x.Key.ToString() == Value.ToString());
                if(item.Key != null)
                    return item.Value.Value;
                return string.Empty;
            }
        }
    }
}
