/*
 * Backs the gas-injector minimum-on-time combobox. Setting a value first keeps MINON_INJGASEXIT at
 * least 248 above it by moving MINON_INJGASEXIT_EX to a fitting option. It then queues
 * MINON_INJ_GAS with a derived MAX_TINJ_HEAT and executes. Calculate repeats the exit check, and
 * reading the selection rounds an unlisted value up to the next option.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Seltefen.Priv;
using Seltefen.Models;
using Seltefen.Common;

namespace Seltefen
{
    /// <summary>
    /// Ex per il Minon iniettore gas, Ex per avere possibili scelte della durata dell'impulso in uscita
    /// </summary>
    public class Parametro_MINON_INJ_GAS_Ex : ParametroEx
    {

        /// <summary>
        /// Constructor.
        /// </summary>
        public Parametro_MINON_INJ_GAS_Ex()
        {
            this.ParaNameList.Add("MINON_INJ_GAS");
            Init();
            SetOptions();
        }

        /// <summary>
        /// Calculate
        /// </summary>
        protected override void Calculate()
        {
            base.Calculate();
            // Runs the exit check against the freshly calculated Value, not only on user changes.
            CheckMinON_InjGasExit(this.Value);
        }

        /// <summary>
        /// SetValore
        /// </summary>
        /// <param name="Key">Chiave</param>
        public override void SetValore(object Key)
        {
            CheckMinON_InjGasExit(Key);

            Dispaccio.Instance.Plist.Add("MINON_INJ_GAS", Key);
            //MAX_TINJ_HEAT: 1/2 del tempo di apertura arrotondato ai 16ms
            int vv = (int)(Math.Round(SELTEFENConvert.ToDouble(Key) / 2 / 16, 0) * 16);
            Dispaccio.Instance.Plist.Add("MAX_TINJ_HEAT", vv);

            Dispaccio.Instance.Plist.Execute();
        }

        private void CheckMinON_InjGasExit(object vvv)
        {
            //controllo MINON_INJGASEXIT
            if (Dispaccio.Instance.ViewModelOneInstance.MINON_INJGASEXIT.Exist)
            {
                int minOff = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.MINON_INJGASEXIT.Value);
                int minOn = SELTEFENConvert.ToInt32(vvv);
                // This triggers only when the exit value is below minOn + 248. With minOn 400 and
                // exit 600, 648 > 600, so a larger exit is sought; an exit of 648 or more is left
                // alone.
                if (minOn + 248 > minOff)
                {
                    //0.02 * 12416(correzione estinzione) = 248.32

                    int newValue = minOn;
                    // Any exception while reading or setting the exit options is swallowed, so the
                    // min-on change still proceeds.
                    try
                    {
                        if (Dispaccio.Instance.ViewModelOneInstance.MINON_INJGASEXIT_EX != null)
                        {
                            // Options are scanned in dictionary order and the first key at or
                            // above minOn + 248 is taken; with ascending options, that is the
                            // smallest one that fits.
                            for (int i = 0; i < Dispaccio.Instance.ViewModelOneInstance.MINON_INJGASEXIT_EX.Options.Count; i++)
                            {
                                if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.MINON_INJGASEXIT_EX.Options.ElementAt(i).Key) >= minOn + 248)
                                {
                                    //maggiore di minInG+248
                                    newValue = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.MINON_INJGASEXIT_EX.Options.ElementAt(i).Key);
                                    break;
                                }
                            }
                            // The update is skipped when the chosen option already equals the
                            // current exit value.
                            if (newValue != minOff)
                            {
                                Dispaccio.Instance.ViewModelOneInstance.MINON_INJGASEXIT_EX.SetValore(newValue);
                            }
                        }
                    }
                    catch
                    {
                        //No: una volta che la dll default e troppo arretrata non trova la chiave tramite GetMessageParameter
                    }
                }
            }

        }

        /// <summary>
        /// SelectedValue
        /// </summary>
        public override KeyValuePair<object, ComboboxItemDefinition> SelectedValue
        {
            get
            {
                object vv = Value;
                KeyValuePair<object, ComboboxItemDefinition> d = new KeyValuePair<object, ComboboxItemDefinition>();
                if (vv != null && this.Options != null)
                {
                    //lo cerco normalmente
                    d = this.Options.FirstOrDefault(delegate (KeyValuePair<object, ComboboxItemDefinition> x) { return x.Key.ToString() == vv.ToString(); });
                    //se non lo trovo cerco il valore maggiore (devono esserci solo scelte con valore=N*16)
                    if (d.Key == null)
                    {
                        for (int i = 0; i < this.Options.Count; i++)
                        {
                            // For an unlisted value, the first option with a numeric key at or
                            // above it is shown: 100 with options 96 and 112 shows 112. A value
                            // above every option leaves Key null.
                            if (SELTEFENConvert.ToInt32(this.Options.ToList()[i].Key) >= SELTEFENConvert.ToInt32(vv))
                            {
                                d = this.Options.ToList()[i];
                                break;
                            }
                        }
                    }
                }
                return d;
            }
            set
            {
                // Null keys are ignored; any other key goes through SetValore, which also adjusts
                // the exit value.
                if (value.Key != null)
                {
                    SetValore(value.Key);
                }
            }
        }
    }
}
