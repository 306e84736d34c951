using Seltefen.Priv;
using Seltefen.Common;

namespace Seltefen
{
    /// <summary>
    /// HOME --> SERVIZI/Attiva fueling iniettori
    /// </summary>
    public class ParametroEx_ABIL_CIL_FUEL_PORT_EX : ParametroEx
    {

        /// <summary>
        /// Constructor.
        /// </summary>
        public ParametroEx_ABIL_CIL_FUEL_PORT_EX()
        {
            this.ParaNameList.Add("ABIL_CIL_FUEL_PORT");
            Init();
        }

        /// <summary>
        /// SetValore
        /// </summary>
        /// <param name="Key">Chiave</param>
        public override void SetValore(object Key)
        {
            // Key must be a boxed bool; any other type makes this cast throw.
            bool myVal = (bool) Key;
            Shared shared = new Shared();
            // This is the same gate as monofuel: VK_MASK on with the software running refuses the
            // change.
            if (Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool && Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode != EnumWorkingMode.Stop)
            {
                Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_028"), true);
                System.Threading.Thread Thfinestra = new System.Threading.Thread(new System.Threading.ThreadStart(ResetValue));
                Thfinestra.SetApartmentState(System.Threading.ApartmentState.STA);
                Thfinestra.IsBackground = true;
                Thfinestra.Priority = System.Threading.ThreadPriority.Highest;
                Thfinestra.Start();
            }
            else
            {
                string Msg = string.Empty;

                if (myVal)
                {
                    Msg = Dispaccio.Instance.GetTranslation("txt_598");// "Vuoi abilitare il passaggio gas uno alla volta??";
                }
                else
                {
                    Msg = Dispaccio.Instance.GetTranslation("txt_599");// "Vuoi disabilitare il passaggio gas uno alla volta??";
                }
                if (Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Msg))
                {
                    //SE VOGLIO ABILITARE IL FUELING
                    if (myVal)
                    {
                        // With fewer than 6 cylinders, the user gets an alert and nothing is
                        // queued or sent.
                        if (Dispaccio.Instance.ViewModelOneInstance.Cilinder_EX.ValueDouble < 6)
                        {
                            //INSERITO UN MESSAGGIO CHIARIFICATORIO
                            Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_600"), true); //"Per attivare la funzione deve compilare il numero di cilindri"
                            return;
                        }
                        // appena abilita questo parametro tutti i diagnosi in stato 3 ritornano 0, e tutti gli offset vengono azzerati
                        if (!shared.DoFuelRipristina())
                        {
                            //Se il valore rimane a false torna indietro
                            System.Threading.Thread Thfinestra = new System.Threading.Thread(new System.Threading.ThreadStart(this.ResetValue));
                            Thfinestra.SetApartmentState(System.Threading.ApartmentState.STA);
                            Thfinestra.IsBackground = true;
                            Thfinestra.Priority = System.Threading.ThreadPriority.Highest;
                            Thfinestra.Start();
                            // A failed DoFuelRipristina sends nothing; only the checkbox restore
                            // runs.
                            return;
                        }

                        // The 6- and 7-cylinder case handles diagnoses 04..06 and offsets N0..N5.
                        // From 8 up, it handles diagnoses 05..08 and offsets N0..N7.
                        if (Dispaccio.Instance.ViewModelOneInstance.Cilinder_EX.ValueDouble < 8 && Dispaccio.Instance.ViewModelOneInstance.Cilinder_EX.ValueDouble > 5)
                        {
                            for (int i = 4; i < 7; i++)
                            {
                                if (Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("ERRTIPODIAG" + i.ToString("00")).ValueDouble == 3)
                                {
                                    //arrivano i diagnosi e vengono azzerati
                                    Dispaccio.Instance.Plist.Add("ERRTIPODIAG" + i.ToString("00"), 0);
                                }
                            }
                            //Azzero i parametri di OFFSET INIETTORI
                            for (int i = 0; i < 6; i++)
                            {
                                //metto a 0 gli iniettori
                                Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("INJ_OFFSET_N" + i.ToString()).UpdateValue(0);
                            }
                        }
                        else
                        {
                            // This covers ERRTIPODIAG05..08. Only levels at 3 are zeroed.
                            for (int i = 5; i < 9; i++)
                            {
                                if (Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("ERRTIPODIAG" + i.ToString("00")).ValueDouble == 3)
                                {
                                    //arrivano i diagnosi e vengono azzerati
                                    Dispaccio.Instance.Plist.Add("ERRTIPODIAG" + i.ToString("00"), 0);
                                }
                            }
                            //Azzero i parametri di OFFSET INIETTORI
                            for (int i = 0; i < 8; i++)
                            {
                                //metto a 0 gli iniettori
                                Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("INJ_OFFSET_N" + i.ToString()).UpdateValue(0);

                            }
                        }
                    }
                    else
                    {
                        // rimetto tutti i diagnosi a 3.
                        for (int i = 1; i < 33; i++)
                        {
                            // Disabling restores all 32 diagnosis levels from the default file.
                            Dispaccio.Instance.Plist.Add("ERRTIPODIAG" + i.ToString("00"), EnumConstByte.UseValueFromDefaultFile);
                        }
                    }
                    // The mask is queued after its dependents and sent in the same Execute.
                    Dispaccio.Instance.Plist.Add(this.ParaNameList[0], myVal);
                    Dispaccio.Instance.Plist.Execute();
                }
                else
                {
                    //Se clicco su no devo rimanere sulla checkbox che sto guardando
                    System.Threading.Thread Thfinestra = new System.Threading.Thread(new System.Threading.ThreadStart(ResetValue));
                    Thfinestra.SetApartmentState(System.Threading.ApartmentState.STA);
                    Thfinestra.IsBackground = true;
                    Thfinestra.Priority = System.Threading.ThreadPriority.Highest;
                    Thfinestra.Start();
                }
            }
        }

        private void ResetValue()
        {
            // The delay lets SetValore finish before the change event restores the checkbox.
            System.Threading.Thread.Sleep(500);
            Dispaccio.Instance.GetMessageParameter(this.ParaNameList[0]).DoChangeEvent(true);
        }
    }
}
