/*
 * Lists the injector types from Dispaccio.Instance.InjectorList, keyed by CodInjector. A choice
 * becomes a batch of timing values copied from that Injector. SetValore also derives
 * MAX_TINJ_HEAT, may lower TIMECURRLIMIT and calls Create_VBat_Tmorto before executing the Plist
 * batch. SelectedValue maps the stored ID_TIPO_INJ back to an option, falling back to an
 * injector's alternate code when the main code has no match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Seltefen.Common;
using Seltefen.Interfaces;
using Seltefen.Models;
using Seltefen.Priv;

namespace Seltefen
{
    public class ParametroEx_Injector : ParametroEx
    {
        public ParametroEx_Injector()
        {
            Description = "txt_030";
            ParaNameList.Add(ParametersNameList.ID_TIPO_INJ.ToString());
            Init();
            SetOptions();
        }

        /// <summary>
        /// The options are rebuilt from scratch on each call, so an injector no longer in
        /// InjectorList disappears. Two injectors with the same CodInjector would make
        /// Dictionary.Add throw.
        /// </summary>
        public override void SetOptions()
        {
            if (Options == null)
            {
                Options = new Dictionary<object, ComboboxItemDefinition>();
            }

            Options.Clear();

            foreach (Injector item in Dispaccio.Instance.InjectorList)
            {
                Options.Add(item.CodInjector, new ComboboxItemDefinition(item.Name));
            }
        }

        public override void SetValore(object Key)
        {
            // Key is matched as a string. An unknown code queues nothing and shows no message.
            Injector inj = Dispaccio.Instance.InjectorList.FirstOrDefault(x => x.CodInjector == Key.ToString());
            if (inj != null)
            {
                Dispaccio.Instance.Plist.Add(ParametersNameList.ID_TIPO_INJ.ToString(), inj.CodInjector);
                Dispaccio.Instance.Plist.Add(ParametersNameList.MIN_TIME_PPG.ToString(), inj.TimePeak);
                Dispaccio.Instance.Plist.Add(ParametersNameList.PWM_OFF.ToString(), inj.PWM_Off);
                Dispaccio.Instance.Plist.Add(ParametersNameList.PWM_ON.ToString(), inj.PWM_On);
                Dispaccio.Instance.Plist.Add(ParametersNameList.MINON_INJ_GAS.ToString(), inj.MinimumOpenTime);
                Dispaccio.Instance.Plist.Add(ParametersNameList.TMORTOINJGAS.ToString(), inj.DownTime);

                // Halves MinimumOpenTime and rounds it to a multiple of 16: 1000 gives 500/16 =
                // 31.25, so 31 and then 496. Math.Round rounds halves to even, so 1040 gives 32.5,
                // then 32, then 512.
                int MAX_TINJ_HEAT_VALUE = (int)(Math.Round(inj.MinimumOpenTime.ToDouble() / 2f / 16) * 16);
                Dispaccio.Instance.Plist.Add(ParametersNameList.MAX_TINJ_HEAT.ToString(), MAX_TINJ_HEAT_VALUE);

                if (Dispaccio.Instance.ViewModelOneInstance.TIMECURRLIMIT.Exist)
                {
                    // The variable is reused as a cap: TimePeak in whole thousands, clamped to
                    // 1..6. So 2500 gives 2, 800 gives 1 and 7200 gives 6. MAX_TINJ_HEAT was
                    // already queued above, so the reuse does not change it. TIMECURRLIMIT is
                    // written only when its current value is above the cap.
                    MAX_TINJ_HEAT_VALUE = inj.TimePeak / 1000;
                    if (MAX_TINJ_HEAT_VALUE < 1)
                    {
                        MAX_TINJ_HEAT_VALUE = 1;
                    }
                    else if (MAX_TINJ_HEAT_VALUE > 6)
                    {
                        MAX_TINJ_HEAT_VALUE = 6;
                    }
                    if (Dispaccio.Instance.ViewModelOneInstance.TIMECURRLIMIT.ValueDouble > MAX_TINJ_HEAT_VALUE)
                    {
                        Dispaccio.Instance.Plist.Add(ParametersNameList.TIMECURRLIMIT.ToString(), MAX_TINJ_HEAT_VALUE);
                    }
                }

                Shared sharedInstance = new Shared();
                // Called after all timing values are queued and before Execute.
                sharedInstance.Create_VBat_Tmorto(inj.CodInjector.ToInt32(), true, EnumConstByte.ChangeInj);

                Dispaccio.Instance.Plist.Execute();
            }
        }
        private void ResetValue()
        {
            System.Threading.Thread.Sleep(300);
            Dispaccio.Instance.GetMessageParameter(ParametersNameList.ID_TIPO_INJ.ToString()).DoChangeEvent(true);
        }

        public override KeyValuePair<object, ComboboxItemDefinition> SelectedValue
        {
            get
            {
                object val = Value;
                KeyValuePair<object, ComboboxItemDefinition> tempo = new KeyValuePair<object, ComboboxItemDefinition>();
                if (val != null && this.Options != null)
                {

                    // Tries an exact match on the key's string first. If there is none, the stored
                    // value is treated as a CodInjectorAlter and mapped to the option for that
                    // injector's main code. With no match either way, a default pair with a null
                    // Key is returned.
                    tempo = Options.FirstOrDefault((KeyValuePair<object, ComboboxItemDefinition> x) => { return x.Key.ToString() == val.ToString(); });
                    if (tempo.Key == null)
                    {
                        Injector inj = Dispaccio.Instance.InjectorList.FirstOrDefault(x => x.CodInjectorAlter.ToString() == val.ToString());
                        if (inj != null)
                        {
                            tempo = Options.FirstOrDefault((KeyValuePair<object, ComboboxItemDefinition> x) => { return x.Key.ToString() == inj.CodInjector.ToString(); }
                            );
                        }
                    }
                }
                return tempo;
            }
            set
            {
                // A pair with a null Key, such as the default one, is ignored.
                if (value.Key != null)
                {
                    SetValore(value.Key);
                }
            }
        }

        /// <summary>
        /// Always false for this combobox parameter.
        /// </summary>
        public override bool ValueBool
        {
            get { return false; }
        }
    }
}
