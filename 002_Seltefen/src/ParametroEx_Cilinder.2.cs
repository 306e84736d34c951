/*
 * Exposes the cylinder count as a combobox parameter. Choosing a count queues a whole set of
 * related ECU values into Dispaccio.Instance.Plist and ends with a single Execute call. SetValore
 * first applies two guards; each refuses the choice with an alert and a delayed ResetValue on a
 * background thread. Otherwise it derives the RPM values, writes N_CIL and N_BOB, and fills the
 * per-injector status, offset, sequence and bank entries for slots 0 to 7. Calculate reads the
 * current count back from the view model.
 */
using System.Collections.Generic;
using Seltefen.Common;
using Seltefen.Interfaces;
using Seltefen.Models;
using Seltefen.Priv;

namespace Seltefen
{
    /// <summary>
    /// cilindri
    /// </summary>
    public class ParametroEx_Cilinder : ParametroEx
    {
        /// <summary>
        /// The N_CIL name is added before Init() and SetOptions() run, so ParaNameList[0] holds it
        /// for every later call.
        /// </summary>
        public ParametroEx_Cilinder()
        {
            ParaNameList.Add(ParametersNameList.N_CIL.ToString());
            Init();
            SetOptions();
        }

        public override void SetOptions()
        {
            Shared sharedInstance = new Shared();
            int maxCilinder = sharedInstance.GetMaxCilinder();

            if (Options == null)
            {
                Options = new Dictionary<object, ComboboxItemDefinition>();
            }

            Options.Clear();

            // Offers 1 up to GetMaxCilinder() but leaves out 7, so a maximum of 8 gives the keys
            // 1, 2, 3, 4, 5, 6 and 8. A maximum below 1 gives an empty list. Keys are boxed ints
            // and the text is the number itself.
            for (int i = 1; i <= maxCilinder; i++)
            {
                if (i != 7)
                {
                    Options.Add(i, new ComboboxItemDefinition(i.ToString()));
                }
            }
        }
        protected override void Calculate()
        {
            ValueInternal = Dispaccio.Instance.ViewModelOneInstance.N_CIL.Value.ToInt32();
        }

        /// <summary>
        /// Runs on the background thread started by SetValore. It waits 500 ms, then calls
        /// DoChangeEvent(true) on the N_CIL message parameter, but only if that parameter exists.
        /// Nothing is queued in Plist here.
        /// </summary>
        private void ResetValue()
        {
            System.Threading.Thread.Sleep(500);
            MessageParameter par = Dispaccio.Instance.GetMessageParameter(ParaNameList[0]);
            if (par.Exist())
            {
                par.DoChangeEvent(true);
            }
        }

        public override void SetValore(object Key)
        {
            Shared sharedInstance = new Shared();

            // With VK_MASK set and the application not offline, the change is refused before
            // anything is queued.
            if (Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool && Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode != EnumWorkingMode.Offline)
            {
                Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_028"), true);
                System.Threading.Thread tt = new System.Threading.Thread(ResetValue);
                tt.SetApartmentState(System.Threading.ApartmentState.STA);
                tt.IsBackground = true;
                tt.Priority = System.Threading.ThreadPriority.Highest;
                tt.Start();
                return;
            }

            // (int)Key unboxes, so Key must be a boxed int such as the option keys. Counts below 6
            // are refused while ABIL_CIL_FUEL_PORT_EX is set.
            if (Dispaccio.Instance.ViewModelOneInstance.ABIL_CIL_FUEL_PORT_EX.ValueBool && (int)Key < 6)
            {
                Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_600"), true);
                System.Threading.Thread tt = new System.Threading.Thread(ResetValue);
                tt.SetApartmentState(System.Threading.ApartmentState.STA);
                tt.IsBackground = true;
                tt.Priority = System.Threading.ThreadPriority.Highest;
                tt.Start();
                return;
            }

            int RPMCom = Dispaccio.Instance.ViewModelOneInstance.RPMCOM_EX.Value.ToInt32();
            // An RPMCOM_EX of 0 or 0xFFFF writes 0xFFFF to both RPM_COM and SOH_TFRAINJ_COM, so
            // the division in the default branch never sees 0.
            switch (RPMCom)
            {
                case 0:
                case 0xFFFF:
                    RPMCom = 0xFFFF;
                    Dispaccio.Instance.Plist.Add(ParametersNameList.RPM_COM.ToString(), RPMCom);
                    Dispaccio.Instance.Plist.Add(ParametersNameList.SOH_TFRAINJ_COM.ToString(), RPMCom);
                    break;
                default:
                    // This is integer division. If CalculateRPMFactor returned 120000 and RPMCom
                    // were 100, RPM_COM would get 1200. SOH_TFRAINJ_COM then gets 600 when
                    // FAT_RPM_X1X2 is 2, otherwise 1200.
                    RPMCom = (sharedInstance.CalculateRPMFactor(Key.ToInt32(), Key.ToInt32()).ToInt32() / RPMCom.ToInt32());
                    Dispaccio.Instance.Plist.Add(ParametersNameList.RPM_COM.ToString(), RPMCom);
                    if (Dispaccio.Instance.ViewModelOneInstance.FAT_RPM_X1X2.ValueDouble == 2)
                    {
                        RPMCom = RPMCom / 2;
                    }
                    Dispaccio.Instance.Plist.Add(ParametersNameList.SOH_TFRAINJ_COM.ToString(), RPMCom);
                    break;
            }

            Dispaccio.Instance.Plist.Add(ParametersNameList.N_CIL.ToString(), Key);

            Dispaccio.Instance.Plist.Add(ParametersNameList.N_BOB.ToString(), Key);

            int NvalWrite = Key.ToInt32();

            // Bank value for each of the 8 cylinder slots; by default slots 4 to 7 are in bank 1.
            // Key 2 also sets slot 1, key 5 gives {0,0,0,0,0,1,1,1}, and key 6 gives
            // {0,0,0,1,1,1,1,1}. Every other key keeps the default.
            int[] Cilindro = new int[8] { 0, 0, 0, 0, 1, 1, 1, 1 };
            int cilind = Key.ToInt32();
            switch (cilind)
            {
                case 2:
                    Cilindro[1] = 1;
                    break;
                case 5:
                    Cilindro[4] = 0;
                    break;
                case 6:
                    Cilindro[3] = 1;
                    break;
            }

            // All 8 slots are written whatever the count. With Key 5, INJ_STATUS_N0 to N4 are 1
            // and N5 to N7 are 0. Every offset is 0, and NUMSEQINJG equals the slot index.
            for (int i = 0; i < 8; i++)
            {
                int inj_status = 0;
                if (i < NvalWrite)
                {
                    inj_status = 1;
                }
                Dispaccio.Instance.Plist.Add("INJ_STATUS_N" + i, inj_status);
                Dispaccio.Instance.Plist.Add("INJ_OFFSET_N" + i, 0);
                Dispaccio.Instance.Plist.Add("NUMSEQINJG" + i, i);
                Dispaccio.Instance.Plist.Add("BANCATE_CIL_" + i, Cilindro[i]);
            }

            Dispaccio.Instance.Plist.Execute();
        }
    }
}
