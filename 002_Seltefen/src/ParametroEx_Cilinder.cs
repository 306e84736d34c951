/*
 * Offers the cylinder count as a choice and writes the matching cylinder layout. SetOptions fills
 * the choices, and Calculate mirrors N_CIL. SetValore either rejects the choice, showing an alert
 * and re-raising the N_CIL change event on a background thread, or queues the cylinder, coil, RPM
 * factor, injector and bank parameters in Plist and applies them with one Execute call.
 */
using Seltefen.Common;
using Seltefen.Priv;
using Seltefen.Models;
using System.Collections.Generic;
using System.Threading;

namespace Seltefen
{
	/// <summary>
	/// Determina il numero di cilindri simulati dal sistema
	/// </summary>
	public class ParametroEx_Cilinder : ParametroEx
    {
		public ParametroEx_Cilinder()
		{
			ParaNameList.Add("N_CIL");
			Init();
			SetOptions();
		}

        public override void SetOptions()
        {
            Shared shared = new Shared();
            int maxCil = shared.GetMaxCilinder();

            // Options is reused and cleared, so each call rebuilds the list; 7 is never offered,
            // so a maximum of 8 yields 1 to 6 and 8.
            if (Options == null) Options = new Dictionary<object, ComboboxItemDefinition>();
            Options.Clear();
            for (int i = 1; i <= maxCil; i++)
            {
                if (i != 7)
                    Options.Add(i, new ComboboxItemDefinition(i.ToString()));
            }
        }

        protected override void Calculate()
        {
			ValueInternal = Dispaccio.Instance.ViewModelOneInstance.N_CIL.Value.ToInt32();
        }

		/// <summary>
		/// Runs on a background STA thread after a rejection; it waits 500 ms, then re-raises the
		/// change event of N_CIL if that message parameter exists.
		/// </summary>
		private void ResetValue()
		{
			Thread.Sleep(500);
            MessageParameter ptmp = Dispaccio.Instance.GetMessageParameter (ParaNameList[0]);
            if (ptmp.Exist()) ptmp.DoChangeEvent(true);
		}

        /// <summary>
        /// Funzione pubblica di impostazione del valore del parametro aggiornando l'ECU
        /// </summary>
        /// <param name="Key">Chiave dell'opzione selezionata dalla ComboBox</param>
		public override void SetValore(object Key)
		{
            Shared shared = new Shared();

            // The choice is rejected while VK_MASK is set and the software is not offline.
            if (Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool && Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode != EnumWorkingMode.Offline)
            {
                Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_028"), true);
                Thread th = new Thread(ResetValue);
                th.SetApartmentState(ApartmentState.STA);
                th.IsBackground = true;
                th.Priority = System.Threading.ThreadPriority.Highest;
                th.Start();
                return;
            }

            // Porta cilindro EGO a banco X
            if (Dispaccio.Instance.ViewModelOneInstance.ABIL_CIL_FUEL_PORT_EX.ValueBool && Key.ToInt32() < 6)
            {
                Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_600"), true);
                Thread th = new Thread(ResetValue);
                th.SetApartmentState(ApartmentState.STA);
                th.IsBackground = true;
                th.Priority = System.Threading.ThreadPriority.Highest;
                th.Start();
                return;
            }

			int rpmcom = Dispaccio.Instance.ViewModelOneInstance.RPMCOM_EX.Value.ToInt32();
			// Values 0 and 65535 skip the division, which avoids dividing by zero, and write 65535
			// to both targets.
			if(rpmcom != 0 && rpmcom != 65535) {
                rpmcom = (shared.CalculateRPMFactor(Key.ToInt32(), Key.ToInt32())).ToInt32() / rpmcom.ToInt32();
                Dispaccio.Instance.Plist.Add("RPM_COM", rpmcom);
                // Halving happens after RPM_COM is queued, so with FAT_RPM_X1X2 equal to 2 only
                // SOH_TFRAINJ_COM gets half the quotient.
                if (Dispaccio.Instance.ViewModelOneInstance.FAT_RPM_X1X2.ValueDouble == 2) rpmcom /= 2;
                Dispaccio.Instance.Plist.Add("SOH_TFRAINJ_COM", rpmcom);
			} else {
				rpmcom = 65535;
                Dispaccio.Instance.Plist.Add("RPM_COM", rpmcom);
                Dispaccio.Instance.Plist.Add("SOH_TFRAINJ_COM", rpmcom);
			}

            Dispaccio.Instance.Plist.Add(ParaNameList[0], Key);
            Dispaccio.Instance.Plist.Add("N_BOB", Key);
            int cilNumber = Key.ToInt32();
            // Each cylinder index gets a bank, four and four by default; 2 cylinders give
            // 0,1,0,0,1,1,1,1, 5 give 0,0,0,0,0,1,1,1, and 6 give 0,0,0,1,1,1,1,1.
            int[] bancateCil = new int[8]{0,0,0,0,1,1,1,1};
            int numCIL = Key.ToInt32();
            switch (numCIL)
            {
                case 2: 
                    bancateCil[1] = 1;
                    break;
                case 5: 
                    bancateCil[4] = 0;
                    break;
                case 6: 
                    bancateCil[3] = 1;
                    break;
            }
            // All eight slots are written: the first Key injectors are enabled, offsets are zeroed
            // and the sequence number equals the index. Key 4 enables slots 0 to 3.
            for (int i=0; i<8; i++)
            {
                int value = 0;
                if (i< cilNumber) value = 1;
                Dispaccio.Instance.Plist.Add("INJ_STATUS_N"+i.ToString(),value);
                Dispaccio.Instance.Plist.Add("INJ_OFFSET_N"+i.ToString(),0);
                Dispaccio.Instance.Plist.Add("NUMSEQINJG"+i.ToString(),i);
                Dispaccio.Instance.Plist.Add("BANCATE_CIL_"+i.ToString(),bancateCil[i]);
            }
            // Every Add above is applied by this single Execute; both rejection paths return
            // before any Add.
            Dispaccio.Instance.Plist.Execute();
        }
    }
}
