/*
 * Switches monofuel mode after a confirmation prompt, and with it sets or restores a fixed group
 * of related ECU values in one Plist batch. The VK_MASK guard and a declined prompt both end in
 * ResetValue on a background thread and queue nothing. Switching on forces the listed masks to
 * false and the other listed values to zero or an off constant. Switching off hands the same names
 * to EnumConstByte.UseValueFromDefaultFile.
 */
using Seltefen.Common;
using Seltefen.Priv;

namespace Seltefen
{
    public class ParametroEx_MONOFUEL : ParametroEx
    {
        /// <summary>
        /// Only MONOFUEL_MASK is registered, so ParaNameList[0] is that name for SetValore and
        /// ResetValue.
        /// </summary>
        public ParametroEx_MONOFUEL()
        {
            ParaNameList.Add(ParametersNameList.MONOFUEL_MASK.ToString());
            Init();
        }

        public override void SetValore(object Key)
        {
            Shared sharedInstance = new Shared();
            // This is the same guard as the cylinder parameter: with VK_MASK set and the
            // application not offline, an alert is shown, the reset thread starts and nothing is
            // queued.
            if (Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool && Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode != EnumWorkingMode.Offline)
            {
                Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_028"), true);
                // The thread is a background thread, so it won't keep the process alive. The 500
                // ms wait in ResetValue happens there rather than on the caller's thread.
                System.Threading.Thread tt = new System.Threading.Thread(ResetValue);
                tt.SetApartmentState(System.Threading.ApartmentState.STA);
                tt.IsBackground = true;
                tt.Priority = System.Threading.ThreadPriority.Highest;
                tt.Start();
                return;
            }

            string msg = string.Empty;
            // (bool)Key unboxes, so Key must be a boxed bool. The prompt text depends on the
            // direction of the switch: txt_036 when switching on, txt_471 when switching off.
            if ((bool)Key)
            {
                msg = Dispaccio.Instance.GetTranslation("txt_036");
            }
            else
            {
                msg = Dispaccio.Instance.GetTranslation("txt_471");
            }
            // Everything in this branch runs only when the user confirms. The new mask value is
            // queued first, ahead of the dependent values.
            if (Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(msg))
            {

                Dispaccio.Instance.Plist.Add(ParaNameList[0], Key);
                if ((bool)Key)
                {
                    // Switching on turns these six masks off.
                    Dispaccio.Instance.Plist.Add(ParametersNameList.MINPWR_RIENTRO_MASK.ToString(), false);
                    Dispaccio.Instance.Plist.Add(ParametersNameList.MINPWR_BENZ_MASK.ToString(), false);
                    Dispaccio.Instance.Plist.Add(ParametersNameList.ABILMAXPOWER_MASK.ToString(), false);
                    Dispaccio.Instance.Plist.Add(ParametersNameList.ABIL_CONTRIB_MASK.ToString(), false);
                    Dispaccio.Instance.Plist.Add(ParametersNameList.MAXP_NXT_CTR_MASK.ToString(), false);
                    Dispaccio.Instance.Plist.Add(ParametersNameList.ABILMAPCNTR.ToString(), false);
                    // Checks ERRTIPODIAG01 to ERRTIPODIAG32 ("00" pads the index to two digits).
                    // Only entries currently 3 are changed, to 1; the rest stay as they are.
                    for (int i = 1; i < 33; i++)
                    {
                        // The value is read from the view model, so the test sees the values
                        // currently loaded, not anything already queued in this batch.
                        if (Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("ERRTIPODIAG" + i.ToString("00")).ValueDouble == 3)
                        {
                            Dispaccio.Instance.Plist.Add("ERRTIPODIAG" + i.ToString("00"), 1);
                        }
                    }

                    Dispaccio.Instance.Plist.Add(ParametersNameList.ABIL_MAX_DUTY_MASK.ToString(), false);
                    Dispaccio.Instance.Plist.Add(ParametersNameList.ABIL_MIN_TEMPER_MASK.ToString(), false);
                    // RISC_INJ_TEMP gets EnumConstByte.K_Riscalda_OFF rather than a plain 0.
                    Dispaccio.Instance.Plist.Add(ParametersNameList.RISC_INJ_TEMP.ToString(), EnumConstByte.K_Riscalda_OFF);
                    // These two values are set to a plain 0.
                    Dispaccio.Instance.Plist.Add(ParametersNameList.DEF_TIME_SOVRA.ToString(), 0);
                    Dispaccio.Instance.Plist.Add(ParametersNameList.TEMPO_SEQ_INJ.ToString(), 0);
                    Dispaccio.Instance.Plist.Add(ParametersNameList.FINE_GAS_MASK.ToString(), 0);
                    // The lock mask and every PWDBLOCCOECU byte (P0 to P7, M1, M2, CK) are cleared
                    // together.
                    Dispaccio.Instance.Plist.Add(ParametersNameList.ABILBLOCCOECU_MASK.ToString(), 0);
                    Dispaccio.Instance.Plist.Add(ParametersNameList.PWDBLOCCOECU_P0.ToString(), 0);
                    Dispaccio.Instance.Plist.Add(ParametersNameList.PWDBLOCCOECU_P1.ToString(), 0);
                    Dispaccio.Instance.Plist.Add(ParametersNameList.PWDBLOCCOECU_P2.ToString(), 0);
                    Dispaccio.Instance.Plist.Add(ParametersNameList.PWDBLOCCOECU_P3.ToString(), 0);
                    Dispaccio.Instance.Plist.Add(ParametersNameList.PWDBLOCCOECU_P4.ToString(), 0);
                    Dispaccio.Instance.Plist.Add(ParametersNameList.PWDBLOCCOECU_P5.ToString(), 0);
                    Dispaccio.Instance.Plist.Add(ParametersNameList.PWDBLOCCOECU_P6.ToString(), 0);
                    Dispaccio.Instance.Plist.Add(ParametersNameList.PWDBLOCCOECU_P7.ToString(), 0);
                    Dispaccio.Instance.Plist.Add(ParametersNameList.PWDBLOCCOECU_M1.ToString(), 0);
                    Dispaccio.Instance.Plist.Add(ParametersNameList.PWDBLOCCOECU_M2.ToString(), 0);
                    Dispaccio.Instance.Plist.Add(ParametersNameList.PWDBLOCCOECU_CK.ToString(), 0);
                    // CICLIBENZAAVVIOCALDO and ABIL_FLEET_MANAGEMENT are zeroed as well.
                    Dispaccio.Instance.Plist.Add(ParametersNameList.CICLIBENZAAVVIOCALDO.ToString(), 0);
                    Dispaccio.Instance.Plist.Add(ParametersNameList.ABIL_FLEET_MANAGEMENT.ToString(), 0);
                }
                else
                {
                    // Switching off gives these names EnumConstByte.UseValueFromDefaultFile
                    // instead of literal values.
                    Dispaccio.Instance.Plist.Add(ParametersNameList.MINPWR_RIENTRO_MASK.ToString(), EnumConstByte.UseValueFromDefaultFile);
                    Dispaccio.Instance.Plist.Add(ParametersNameList.MINPWR_BENZ_MASK.ToString(), EnumConstByte.UseValueFromDefaultFile);
                    Dispaccio.Instance.Plist.Add(ParametersNameList.ABILMAXPOWER_MASK.ToString(), EnumConstByte.UseValueFromDefaultFile);
                    Dispaccio.Instance.Plist.Add(ParametersNameList.ABIL_CONTRIB_MASK.ToString(), EnumConstByte.UseValueFromDefaultFile);
                    Dispaccio.Instance.Plist.Add(ParametersNameList.MAXP_NXT_CTR_MASK.ToString(), EnumConstByte.UseValueFromDefaultFile);
                    Dispaccio.Instance.Plist.Add(ParametersNameList.ABILMAPCNTR.ToString(), EnumConstByte.UseValueFromDefaultFile);
                    // Unlike the switch-on branch, all 32 ERRTIPODIAG entries are written here,
                    // whatever their current value.
                    for (int i = 1; i < 33; i++)
                    {
                        Dispaccio.Instance.Plist.Add("ERRTIPODIAG" + i.ToString("00"), EnumConstByte.UseValueFromDefaultFile);
                    }

                    Dispaccio.Instance.Plist.Add(ParametersNameList.ABIL_MAX_DUTY_MASK.ToString(), EnumConstByte.UseValueFromDefaultFile);
                    Dispaccio.Instance.Plist.Add(ParametersNameList.ABIL_MIN_TEMPER_MASK.ToString(), EnumConstByte.UseValueFromDefaultFile);
                    // RISC_INJ_TEMP and the timing values are also handed to the default-file
                    // constant rather than restored to fixed numbers.
                    Dispaccio.Instance.Plist.Add(ParametersNameList.RISC_INJ_TEMP.ToString(), EnumConstByte.UseValueFromDefaultFile);
                    Dispaccio.Instance.Plist.Add(ParametersNameList.DEF_TIME_SOVRA.ToString(), EnumConstByte.UseValueFromDefaultFile);
                    Dispaccio.Instance.Plist.Add(ParametersNameList.TEMPO_SEQ_INJ.ToString(), EnumConstByte.UseValueFromDefaultFile);
                    Dispaccio.Instance.Plist.Add(ParametersNameList.FINE_GAS_MASK.ToString(), EnumConstByte.UseValueFromDefaultFile);
                    // The lock mask and all password bytes are restored as one group.
                    Dispaccio.Instance.Plist.Add(ParametersNameList.ABILBLOCCOECU_MASK.ToString(), EnumConstByte.UseValueFromDefaultFile);
                    Dispaccio.Instance.Plist.Add(ParametersNameList.PWDBLOCCOECU_P0.ToString(), EnumConstByte.UseValueFromDefaultFile);
                    Dispaccio.Instance.Plist.Add(ParametersNameList.PWDBLOCCOECU_P1.ToString(), EnumConstByte.UseValueFromDefaultFile);
                    Dispaccio.Instance.Plist.Add(ParametersNameList.PWDBLOCCOECU_P2.ToString(), EnumConstByte.UseValueFromDefaultFile);
                    Dispaccio.Instance.Plist.Add(ParametersNameList.PWDBLOCCOECU_P3.ToString(), EnumConstByte.UseValueFromDefaultFile);
                    Dispaccio.Instance.Plist.Add(ParametersNameList.PWDBLOCCOECU_P4.ToString(), EnumConstByte.UseValueFromDefaultFile);
                    Dispaccio.Instance.Plist.Add(ParametersNameList.PWDBLOCCOECU_P5.ToString(), EnumConstByte.UseValueFromDefaultFile);
                    Dispaccio.Instance.Plist.Add(ParametersNameList.PWDBLOCCOECU_P6.ToString(), EnumConstByte.UseValueFromDefaultFile);
                    Dispaccio.Instance.Plist.Add(ParametersNameList.PWDBLOCCOECU_P7.ToString(), EnumConstByte.UseValueFromDefaultFile);
                    Dispaccio.Instance.Plist.Add(ParametersNameList.PWDBLOCCOECU_M1.ToString(), EnumConstByte.UseValueFromDefaultFile);
                    Dispaccio.Instance.Plist.Add(ParametersNameList.PWDBLOCCOECU_M2.ToString(), EnumConstByte.UseValueFromDefaultFile);
                    Dispaccio.Instance.Plist.Add(ParametersNameList.PWDBLOCCOECU_CK.ToString(), EnumConstByte.UseValueFromDefaultFile);
                    Dispaccio.Instance.Plist.Add(ParametersNameList.CICLIBENZAAVVIOCALDO.ToString(), EnumConstByte.UseValueFromDefaultFile);
                }
                // One Execute call follows the queued values, whichever direction was chosen.
                Dispaccio.Instance.Plist.Execute();
            }
            else
            {
                // A declined prompt queues nothing; the delayed ResetValue runs just as in the
                // guard case.
                System.Threading.Thread tt = new System.Threading.Thread(ResetValue);
                tt.SetApartmentState(System.Threading.ApartmentState.STA);
                tt.IsBackground = true;
                tt.Priority = System.Threading.ThreadPriority.Highest;
                tt.Start();
            }

        }
        /// <summary>
        /// Waits 500 ms on the background thread, then calls DoChangeEvent(true) on the
        /// MONOFUEL_MASK message parameter.
        /// </summary>
        private void ResetValue()
        {
            System.Threading.Thread.Sleep(500);
            Dispaccio.Instance.GetMessageParameter(ParaNameList[0]).DoChangeEvent(true);
        }
    }
}
