/*
 * Edits FILO_RPM_MASK, the value several other parameters in this set test for visibility and
 * enabling. CanGo checks the request against the current configuration; when a rule fails it shows
 * an alert and refuses, and on success it adds any SELRPMTEMP1 change to Plist. SetValore then
 * adds FILO_RPM_MASK and a recomputed SOH_TFRAINJ_COM and calls Execute, so all of these are sent
 * in one batch. A refused change instead starts ResetValue on a background thread.
 */
using System.Windows;
using Seltefen.Common;
using Seltefen.Models;
using Seltefen.Priv;

namespace Seltefen
{
    public class ParametroEx_SEGNALERPMDA:ParametroEx
    {
        public  ParametroEx_SEGNALERPMDA()
            :base()
        {
            ParaNameList.Add("FILO_RPM_MASK");
            Init();
            SetOptions();
        }
        
        protected override void Calculate()
        {
            ValueInternal = Dispaccio.Instance.ViewModelOneInstance.FILO_RPM_MASK.Value.ToInt32();
        }


        public bool CanGo(object Key)
        {
            bool bAnswer = true;
            // -1 means SELRPMTEMP1 is not written. It stays -1 when SELRPMTEMP1 does not exist or
            // the request is refused.
            int selRpmTemp = -1;
            if (Dispaccio.Instance.ViewModelOneInstance.SELRPMTEMP1.Exist)
            {
                // With VK_MASK on, the change is refused unless the working mode is DASH.
                if ((Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool) && Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode != EnumWorkingMode.DASH)
                {
                    bAnswer = false;
                    Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_028"), true);
                }
                else if (Key.ToInt32() == 0)
                {
                    // Key 0 needs TIPO_SENS_TEMP_GAS equal to 15 and TIPOSONDA_EX equal to 0; each
                    // failed check shows its own message.
                    if (Dispaccio.Instance.ViewModelOneInstance.TIPO_SENS_TEMP_GAS.ValueDouble != 15)
                    {
                        bAnswer = false;
                        Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_530"), true);
                    }
                    else if (Dispaccio.Instance.ViewModelOneInstance.TIPOSONDA_EX.ValueDouble != 0)
                    {
                        bAnswer = false;
                        Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_545"), true);
                    }
                    else
                    {
                        selRpmTemp = 0;
                    }
                }
                else
                    selRpmTemp = 1;
            }
            if (bAnswer)
            {
                // Applies whether or not SELRPMTEMP1 exists: with VK_MASK on, a STATO_ALIM or
                // STATO_COM of 3 blocks the change.
                if (Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool)
                {
                    if (Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.Value.ToInt32() == 3 || Dispaccio.Instance.ViewModelOneInstance.STATO_COM.Value.ToInt32() == 3)
                    {
                        bAnswer = false;
                        Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_031"), true);
                    }
                }
            }


            // Only added, not executed, so SetValore's Execute sends these together with
            // FILO_RPM_MASK. Key 0 also sets SELTEMPLAMBDA1 to 0.
            if (bAnswer && selRpmTemp >= 0)
            {
                Dispaccio.Instance.Plist.Add("SELRPMTEMP1", selRpmTemp);
                if (selRpmTemp == 0)
                    Dispaccio.Instance.Plist.Add("SELTEMPLAMBDA1", 0);
            }
            return bAnswer;
        }
        public override void SetValore(object Key)
        {

            // On refusal nothing has been added to Plist and Execute is skipped. The delayed reset
            // runs on a background STA thread at highest priority, so this call returns at once.
            if (!CanGo(Key))
            {
                System.Threading.Thread thread = new System.Threading.Thread(ResetValue);
                thread.SetApartmentState(System.Threading.ApartmentState.STA);
                thread.IsBackground = true;
                thread.Priority = System.Threading.ThreadPriority.Highest;
                thread.Start();
                return;
            }

            Dispaccio.Instance.Plist.Add("FILO_RPM_MASK", Key);
            Shared shared = new Shared();
            long KWATHP_COM = Dispaccio.Instance.ViewModelOneInstance.RPMCOM_EX.Value.ToInt32();
            // Both 0 and 0xffff store 0xffff.
            if (KWATHP_COM == 0 || KWATHP_COM == 0xffff)
            {
                Dispaccio.Instance.Plist.Add("SOH_TFRAINJ_COM", 0xffff);
            }
            else
            {
                long factor = 15000000;
                // Key 0 uses Shared.CalculateRPMFactor(). Any other key uses 15000000, halved when
                // FAT_RPM_X1X2 is 2. For example, Key 1, multiplier 2 and RPMCOM_EX 2500 give
                // 7500000 / 2500 = 3000.
                if (Key.ToInt32() == 0)
                {
                    factor = shared.CalculateRPMFactor();
                }
                else if (Dispaccio.Instance.ViewModelOneInstance.FAT_RPM_X1X2.Value.ToInt32() == 2)
                {
                    factor = factor / 2;
                }

                // Negative values are stored without division.
                if (KWATHP_COM > 0)
                {
                    KWATHP_COM = (factor / KWATHP_COM).ToInt32();
                }
                Dispaccio.Instance.Plist.Add("SOH_TFRAINJ_COM", KWATHP_COM);

            }
            Dispaccio.Instance.Plist.Execute();


        }

        private void ResetValue()
        {
            // Waits 500 ms on the background thread. It then raises the change event of the
            // FILO_RPM_MASK message parameter, if that parameter exists, passing true.
            System.Threading.Thread.Sleep(500);
            MessageParameter esitem = Dispaccio.Instance.GetMessageParameter("FILO_RPM_MASK");
            if (esitem.Exist())
            {
                esitem.DoChangeEvent(true);
            }
        }
    }
}
