/*
 * Drives the lambda probe type combobox. SetOptions lists the LambdaSensorList entries, and
 * SetValore checks the choice against the RPM and gas temperature settings, using the same branch
 * order as the gas temperature sensor. An accepted probe queues its own code, the four converted
 * thresholds and a fill value for each emulation table entry, and writes them all with one
 * Plist.Execute. A rejected one raises an alert and re-raises the change event after 500 ms.
 */
namespace Seltefen
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using Common;
    using Priv;
    using Models;

    /// <summary>
    /// Classe custom parametro
    /// <para>TIPO_SONDA</para>
    /// </summary>
    public class ParametroEx_TIPOSONDA : ParametroEx
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ParametroEx_TIPOSONDA" /> class.
        /// </summary>
        public ParametroEx_TIPOSONDA()
        {
            // TIPO_SONDA must stay first, because both SetValore and ResetValue use
            // ParaNameList[0].
            ParaNameList.Add("TIPO_SONDA");
            ParaNameList.Add("ABIL_EMU_LEVEL_GAS");
            // Inizializza il parametro impostando il valore del repository
            Init();

            //Setta le opzioni di selezione prima del caricamento della form.
            SetOptions();
        }

        /// <summary>
        /// Set the list dictionary options.
        /// </summary>
        public override void SetOptions()
        {
            if (this.Options == null)
            {
                this.Options = new Dictionary<object, ComboboxItemDefinition>();
            }

            // Rimuovo tutti gli elementi dalla lista di opzioni
            this.Options.Clear();
            if (Dispaccio.Instance.ViewModelOneInstance != null)
            {
                foreach (var Itm in Dispaccio.Instance.LambdaSensorList)
                {
                    // A Name equal to its CodSensor is shown as the txt_042 translation rather
                    // than as the code itself.
                    if (Itm.Name == Itm.CodSensor)
                    {
                        this.Options.Add(Itm.CodSensor, new ComboboxItemDefinition(Dispaccio.Instance.GetTranslation("txt_042")));
                    }
                    else
                    {
                        this.Options.Add(Itm.CodSensor, new ComboboxItemDefinition(Itm.Name));
                    }
                }
            }
        }

        /// <summary>
        /// Metodo chiamato dalla view al cambiamento del valore combobox.
        /// </summary>
        /// <param name="Key">Valore KeyCombobox.</param>
        public override void SetValore(object Key)
        {
            bool error = true;

            LambdaSensor candidate = Dispaccio.Instance.LambdaSensorList.FirstOrDefault(x => x.CodSensor == Key.ToString());

            // Without SELRPMTEMP1, every probe is accepted.
            if (Dispaccio.Instance.ViewModelOneInstance.SELRPMTEMP1.Exist)
            {
                if (Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool && Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode != EnumWorkingMode.OFF)
                {
                    error = false;
                    Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_028"), true);
                }
                else if (!Dispaccio.Instance.ViewModelOneInstance.FILO_RPM_MASK.ValueBool)
                {
                    // Without FILO_RPM_MASK, only key 0 is accepted; any other key gets txt_547.
                    if (SELTEFENConvert.ToInt32(Key) != 0)
                    {
                        error = false;
                        Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_547"), true);
                    }
                }
                else if (Dispaccio.Instance.ViewModelOneInstance.TIPO_SENS_TEMP_GAS.ValueDouble == 15)
                {
                    // Accepted when the gas sensor is 15, and SELTEMPLAMBDA1 is queued as 1 ahead
                    // of the probe's own writes.
                    Dispaccio.Instance.Plist.Add("SELTEMPLAMBDA1", 1);
                }
                else
                {
                    error = false;
                    Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_548"), true);
                }
            }

            if (error)
            {    
                // Each threshold becomes (raw - 19.6) / 19.6 in decimal, so fractions are kept;
                // e.g. HighAnt 980 gives 49, and LowAnt 196 gives 9.
                var high = (SELTEFENConvert.ToDecimal(candidate.HighAnt) - 196.0m/10.0m ) / (196.0m/10.0m);
                var low = (SELTEFENConvert.ToDecimal(candidate.LowAnt) - 196.0m/10.0m) / (196.0m/10.0m);
                Dispaccio.Instance.Plist.Add(this.ParaNameList[0], Key);
                Dispaccio.Instance.Plist.Add("HIGH_ANT",high);
                Dispaccio.Instance.Plist.Add("LOW_ANT", low);
                Dispaccio.Instance.Plist.Add("HIGH_POST", (SELTEFENConvert.ToDecimal(candidate.HighPost) - 196.0m / 10.0m) / (196.0m / 10.0m));
                Dispaccio.Instance.Plist.Add("LOW_POST", (SELTEFENConvert.ToDecimal(candidate.LowPost) - 196.0m / 10.0m) / (196.0m / 10.0m));

                // Probe codes "0" and "5" fill the table with 127; any other code uses the
                // midpoint of the converted thresholds, e.g. low 9 and high 49 give 29.
                decimal mediumValue = 127;
                if (candidate.CodSensor != "0" && candidate.CodSensor != "5")
                {
                    mediumValue = low + ((high - low) / 2);
                }

                // Writes TAB_EMUL_SONDA_00 to TAB_EMUL_SONDA_47 (two-digit index) and stops at the
                // first entry that is missing or does not exist.
                for (int index = 0; index < 48; index++)
                {
                    Parametro tabEmu = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(string.Format("TAB_EMUL_SONDA_{0:00}", index));

                    if ((tabEmu == null) || !tabEmu.Exist)
                    {
                        break;
                    }

                    Dispaccio.Instance.Plist.Add(tabEmu.ParameterName, mediumValue);
                }

                // One Execute sends the probe, its thresholds, the table and any SELTEMPLAMBDA1
                // together.
                Dispaccio.Instance.Plist.Execute();
            }
            else
            {
                // Nothing is queued on rejection; the background thread only refreshes the
                // combobox.
                Thread thgui = new Thread(ResetValue);
                thgui.SetApartmentState(ApartmentState.STA);
                thgui.IsBackground = true;
                thgui.Priority = ThreadPriority.Highest;
                thgui.Start();
            }
        }

        public override bool Enabled
        {
            get
            {
                // ABIL_EMU_LEVEL_GAS_EX locks the combobox at every user level.
                if (Dispaccio.Instance.ViewModelOneInstance.ABIL_EMU_LEVEL_GAS_EX.ValueBool)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Force the set value to work again.
        /// </summary>
        private void ResetValue()
        {
            // Waits 500 ms, then re-raises the change event of TIPO_SONDA, if it exists.
            Thread.Sleep(500);
            MessageParameter messPara = Dispaccio.Instance.GetMessageParameter(this.ParaNameList[0]);
            if (messPara.Exist())
            {
                messPara.DoChangeEvent(true);
            }
        }
    }
}
