using System;
using Seltefen.Priv;
using Seltefen.Common;
using System.Threading;

namespace Seltefen
{
    /// <summary>
    /// HOME --> SERVIZI/Monofuel
    /// </summary>
    public class ParametroEx_MONOFUEL : ParametroEx
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public ParametroEx_MONOFUEL()
        {
            this.ParaNameList.Add("MONOFUEL_MASK");
            Init();
        }

        /// <summary>
        /// SetValore faccio per il monofuel i settaggi richiesti da SW
        /// </summary>
        /// <param name="Key">Chiave</param>
        public override void SetValore(object Key)
        {
            Shared shared = new Shared();
            // With VK_MASK on and the software not stopped, the change is refused and the checkbox
            // is restored.
            if (Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool && Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode != EnumWorkingMode.Stop)
            {
                Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_028"), true);
                // The restore runs on its own background thread after a 500 ms sleep, so SetValore
                // returns first. IsBackground keeps it from blocking application exit.
                System.Threading.Thread Thfinestra = new System.Threading.Thread(new ThreadStart(ResetValue));
                Thfinestra.SetApartmentState(ApartmentState.STA);
                Thfinestra.IsBackground = true;
                Thfinestra.Priority = ThreadPriority.Highest;
                Thfinestra.Start();
            }
            else
            {
                string Msg = String.Empty;
                // Key must be a boxed bool; any other type makes this cast throw.
                if ((bool)Key == true)
                {
                    Msg = Dispaccio.Instance.GetTranslation("txt_036");
                }
                else
                {
                    Msg = Dispaccio.Instance.GetTranslation("txt_471");
                }
                // Nothing is queued unless the user confirms. Declining restores the checkbox.
                if (Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Msg))
                {
                    // The mask and all dependent resets below go out in the single Execute at the
                    // end.
                    Dispaccio.Instance.Plist.Add(this.ParaNameList[0], Key);
                    if ((bool)Key == true)
                    {
                        /*
                        *MINPWR_RIENTRO_MASK	Def. = 0xFF	Funzioni MINPWR_RIENTRO	[] FuncZero	R/W       
                        *MINPWR_BENZ_MASK	Default = 0xFF	Funzioni MINPWR_BENZ	[] FuncZero	R/W       
                        *ABILMAXPOWER_MASK	Default = 0xFF	Funzioni MAXPOWER (estrazione forzata)	[] FuncZero	R/W       
                        *ABIL_CONTRIB_MASK	Default = 0xFF	Funzioni SHUTDOWN IGNIZIONE	[] FuncZero	R/W       
                        *MAXP_NXT_CTR_MASK	Default = 0xFF	Abilitazioni funzioni MAX PWR AFTER CTR (modulazione)	[] FuncZero	R/W       
                        *ABILMAPCNTR	Default = 0xFF	Abilitazioni funzioni mappa benzina e gas per phase post contributo	[] FuncZero	R/W       
                        *ERRTIPODIAG01...32	Default = 0	reset livelli diagnosi solo se sono a 3 ---> 1
                        *ABIL_MAX_DUTY_MASK	Default = 0xFF	Abilitazioni alla riduzione di funzioni Sistema automatico (A.M.D.)	[] FuncZero	R/W       
                        *ABIL_MIN_TEMPER_MASK	Default = 0xFF	Abilitazioni alla riduzione di funzioni Sistema automatico (A.M.T.)	[] FuncZero	R/W       
                        *RISC_INJ_TEMP	Default = 0	se Riscaldo iniettori e' o==1 ---> 0
                        *DEF_TIME_SOVRA	Default = 0	tempo sovraccarico defluid a 0
                        *TEMPO_SEQ_INJ	Default = 0	Tempo seqenziale ad 0
                        *FINE_GAS_MASK	Default = 0	puro benzina (fine gas dal servizio)
                        *ABILBLOCCOECU_MASK	Default = 0	Blocco Eletttronico 
                        *PWDBLOCCOECU_P0	Default = 0	PWD clienti e magg no M!
                        *PWDBLOCCOECU_P1	
                        *PWDBLOCCOECU_P2	
                        *PWDBLOCCOECU_P3	
                        *PWDBLOCCOECU_P4	
                        *PWDBLOCCOECU_P5	
                        *PWDBLOCCOECU_P6	
                        *PWDBLOCCOECU_P7	
                        *PWDBLOCCOECU_M1	
                        *PWDBLOCCOECU_M2	
                        *PWDBLOCCOECU_CK	
                        *CICLIBENZAAVVIOCALDO	Default = 0	ad 0 ciclo benzina avviamento a caldo
                        */
                        Dispaccio.Instance.Plist.Add("MINPWR_RIENTRO_MASK", false);
                        Dispaccio.Instance.Plist.Add("MINPWR_BENZ_MASK", false);
                        Dispaccio.Instance.Plist.Add("ABILMAXPOWER_MASK", false);
                        Dispaccio.Instance.Plist.Add("ABIL_CONTRIB_MASK", false);
                        Dispaccio.Instance.Plist.Add("MAXP_NXT_CTR_MASK", false);
                        Dispaccio.Instance.Plist.Add("ABILMAPCNTR", false);
                        // This covers ERRTIPODIAG01..32 ("00" gives 01). Only levels at 3 drop to
                        // 1; the rest are left as they are.
                        for (int i = 1; i < 33; i++)
                        {
                            // GetParametroByName must return a parameter for each of the 32 names.
                            if (Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("ERRTIPODIAG" + i.ToString("00")).ValueDouble == 3)
                            {
                                Dispaccio.Instance.Plist.Add("ERRTIPODIAG" + i.ToString("00"), 1);
                            }
                        }
                        Dispaccio.Instance.Plist.Add("ABIL_MAX_DUTY_MASK", false);
                        Dispaccio.Instance.Plist.Add("ABIL_MIN_TEMPER_MASK", false);
                        Dispaccio.Instance.Plist.Add("RISC_INJ_TEMP", EnumConstByte.K_Riscalda_OFF);
                        Dispaccio.Instance.Plist.Add("DEF_TIME_SOVRA", 0);
                        Dispaccio.Instance.Plist.Add("TEMPO_SEQ_INJ", 0);
                        Dispaccio.Instance.Plist.Add("FINE_GAS_MASK", 0);
                        Dispaccio.Instance.Plist.Add("ABILBLOCCOECU_MASK", 0);
                        Dispaccio.Instance.Plist.Add("PWDBLOCCOECU_P0", 0);
                        Dispaccio.Instance.Plist.Add("PWDBLOCCOECU_P1", 0);
                        Dispaccio.Instance.Plist.Add("PWDBLOCCOECU_P2", 0);
                        Dispaccio.Instance.Plist.Add("PWDBLOCCOECU_P3", 0);
                        Dispaccio.Instance.Plist.Add("PWDBLOCCOECU_P4", 0);
                        Dispaccio.Instance.Plist.Add("PWDBLOCCOECU_P5", 0);
                        Dispaccio.Instance.Plist.Add("PWDBLOCCOECU_P6", 0);
                        Dispaccio.Instance.Plist.Add("PWDBLOCCOECU_P7", 0);
                        Dispaccio.Instance.Plist.Add("PWDBLOCCOECU_M1", 0);
                        Dispaccio.Instance.Plist.Add("PWDBLOCCOECU_M2", 0);
                        Dispaccio.Instance.Plist.Add("PWDBLOCCOECU_CK", 0);
                        Dispaccio.Instance.Plist.Add("CICLIBENZAAVVIOCALDO", 0);
                        // Fleet management is cleared with monofuel on. Enabling fleet management
                        // in turn switches monofuel off, so the two exclude each other.
                        Dispaccio.Instance.Plist.Add("ABIL_FLEET_MANAGEMENT", 0);
                    }
                    else
                    {
                        /*
                         * Se tolgo il monofuel (0xFE) devo rimettere come prima i parametri
                         * estraendo quelli che ho definito nel file di default (SbSetup.ini)
                         * (pensavo di utilizzare i parametri salvati nello storico ma in caso di monofuel i valori sono in uscita
                         * dal default e quindi devo comunque estrarli)
                         */
                        Dispaccio.Instance.Plist.Add("MINPWR_RIENTRO_MASK", EnumConstByte.UseValueFromDefaultFile);
                        Dispaccio.Instance.Plist.Add("MINPWR_BENZ_MASK", EnumConstByte.UseValueFromDefaultFile);
                        Dispaccio.Instance.Plist.Add("ABILMAXPOWER_MASK", EnumConstByte.UseValueFromDefaultFile);
                        Dispaccio.Instance.Plist.Add("ABIL_CONTRIB_MASK", EnumConstByte.UseValueFromDefaultFile);
                        Dispaccio.Instance.Plist.Add("MAXP_NXT_CTR_MASK", EnumConstByte.UseValueFromDefaultFile);
                        Dispaccio.Instance.Plist.Add("ABILMAPCNTR", EnumConstByte.UseValueFromDefaultFile);
                        // Disabling restores all 32 diagnosis levels from the default file, not
                        // only those lowered on enable.
                        for (int i = 1; i < 33; i++)
                        {
                            Dispaccio.Instance.Plist.Add("ERRTIPODIAG" + i.ToString("00"), EnumConstByte.UseValueFromDefaultFile);
                        }
                        Dispaccio.Instance.Plist.Add("ABIL_MAX_DUTY_MASK", EnumConstByte.UseValueFromDefaultFile);
                        Dispaccio.Instance.Plist.Add("ABIL_MIN_TEMPER_MASK", EnumConstByte.UseValueFromDefaultFile);
                        Dispaccio.Instance.Plist.Add("RISC_INJ_TEMP", EnumConstByte.UseValueFromDefaultFile);
                        Dispaccio.Instance.Plist.Add("DEF_TIME_SOVRA", EnumConstByte.UseValueFromDefaultFile);
                        Dispaccio.Instance.Plist.Add("TEMPO_SEQ_INJ", EnumConstByte.UseValueFromDefaultFile);
                        Dispaccio.Instance.Plist.Add("FINE_GAS_MASK", EnumConstByte.UseValueFromDefaultFile);
                        Dispaccio.Instance.Plist.Add("ABILBLOCCOECU_MASK", EnumConstByte.UseValueFromDefaultFile);
                        Dispaccio.Instance.Plist.Add("PWDBLOCCOECU_P0", EnumConstByte.UseValueFromDefaultFile);
                        Dispaccio.Instance.Plist.Add("PWDBLOCCOECU_P1", EnumConstByte.UseValueFromDefaultFile);
                        Dispaccio.Instance.Plist.Add("PWDBLOCCOECU_P2", EnumConstByte.UseValueFromDefaultFile);
                        Dispaccio.Instance.Plist.Add("PWDBLOCCOECU_P3", EnumConstByte.UseValueFromDefaultFile);
                        Dispaccio.Instance.Plist.Add("PWDBLOCCOECU_P4", EnumConstByte.UseValueFromDefaultFile);
                        Dispaccio.Instance.Plist.Add("PWDBLOCCOECU_P5", EnumConstByte.UseValueFromDefaultFile);
                        Dispaccio.Instance.Plist.Add("PWDBLOCCOECU_P6", EnumConstByte.UseValueFromDefaultFile);
                        Dispaccio.Instance.Plist.Add("PWDBLOCCOECU_P7", EnumConstByte.UseValueFromDefaultFile);
                        Dispaccio.Instance.Plist.Add("PWDBLOCCOECU_M1", EnumConstByte.UseValueFromDefaultFile);
                        Dispaccio.Instance.Plist.Add("PWDBLOCCOECU_M2", EnumConstByte.UseValueFromDefaultFile);
                        Dispaccio.Instance.Plist.Add("PWDBLOCCOECU_CK", EnumConstByte.UseValueFromDefaultFile);
                        Dispaccio.Instance.Plist.Add("CICLIBENZAAVVIOCALDO", EnumConstByte.UseValueFromDefaultFile);
                    }
                    // One Execute sends the mask together with every dependent value.
                    Dispaccio.Instance.Plist.Execute();
                }
                else
                {
                    // A declined confirmation puts the checkbox back to the unit's value.
                    System.Threading.Thread Thfinestra = new System.Threading.Thread(new ThreadStart(ResetValue));
                    Thfinestra.SetApartmentState(ApartmentState.STA);
                    Thfinestra.IsBackground = true;
                    Thfinestra.Priority = ThreadPriority.Highest;
                    Thfinestra.Start();
                }
            }
        }

        private void ResetValue()
        {
            // The delay lets SetValore and the confirmation dialog finish before the change event
            // is raised.
            System.Threading.Thread.Sleep(500);
            Dispaccio.Instance.GetMessageParameter(this.ParaNameList[0]).DoChangeEvent(true);
        }
    }
}
