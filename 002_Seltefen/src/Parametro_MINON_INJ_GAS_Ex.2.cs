/*
 * Edits MINON_INJ_GAS from an option list. Each write also queues MAX_TINJ_HEAT, rounded the same
 * way as for an injector change. Both SetValore and Calculate run CheckMinON_InjGasExit, which may
 * raise MINON_INJGASEXIT_EX so that it stays at least 248 above this value. As a result, even a
 * refresh through Calculate can write that other parameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Seltefen.Common;
using Seltefen.Priv;

namespace Seltefen
{
    public class Parametro_MINON_INJ_GAS_Ex : ParametroEx
    {
        public Parametro_MINON_INJ_GAS_Ex()
        {
            ParaNameList.Add(ParametersNameList.MINON_INJ_GAS.ToString());
            Init();
            SetOptions();
        }

        protected override void Calculate()
        {
            base.Calculate();
            CheckMinON_InjGasExit(Value);
        }

        public override void SetValore(object Key)
        {
            // The exit check runs first, through MINON_INJGASEXIT_EX.SetValore, and only then is
            // MINON_INJ_GAS queued.
            CheckMinON_InjGasExit(Key);
            Dispaccio.Instance.Plist.Add(ParametersNameList.MINON_INJ_GAS.ToString(), Key);

            // Uses the same halving and 16-step rounding as the injector parameter, so a key of
            // 1000 gives 496.
            int MAX_TINJ_HEAT_VALUE = (int)(Math.Round(Key.ToDouble() / 2f / 16) * 16);
            Dispaccio.Instance.Plist.Add(ParametersNameList.MAX_TINJ_HEAT.ToString(), MAX_TINJ_HEAT_VALUE);

            Dispaccio.Instance.Plist.Execute();
        }

        private void CheckMinON_InjGasExit(object vvv)
        {
            if (Dispaccio.Instance.ViewModelOneInstance.MINON_INJGASEXIT.Exist)
            {
                int MINON_INJGASEXIT = Dispaccio.Instance.ViewModelOneInstance.MINON_INJGASEXIT.Value.ToInt32();
                int MINON_INJGASEXIT_EX = vvv.ToInt32();
                // Example: a new value of 1000 with an exit of 1200 needs 1248. With options
                // ...1232, 1264 in enumeration order, the first key at or above 1248 is 1264, so
                // 1264 is chosen. If no key qualifies, value keeps the new MINON_INJ_GAS value.
                if (MINON_INJGASEXIT_EX + 248 > MINON_INJGASEXIT)
                {
                    int value = MINON_INJGASEXIT_EX;
                    // Any exception in the lookup or in the write is swallowed, and the check
                    // simply ends.
                    try
                    {
                        if (Dispaccio.Instance.ViewModelOneInstance.MINON_INJGASEXIT_EX != null)
                        {
                            for (int i = 0; i < Dispaccio.Instance.ViewModelOneInstance.MINON_INJGASEXIT_EX.Options.Count; i++)
                            {
                                if (Dispaccio.Instance.ViewModelOneInstance.MINON_INJGASEXIT_EX.Options.ElementAt(i).Key.ToInt32() >= MINON_INJGASEXIT_EX + 248)
                                {
                                    value = Dispaccio.Instance.ViewModelOneInstance.MINON_INJGASEXIT_EX.Options.ElementAt(i).Key.ToInt32();
                                    break;
                                }
                            }

                            // Nothing is written when the chosen value equals the current exit
                            // value.
                            if (value != MINON_INJGASEXIT)
                            {
                                Dispaccio.Instance.ViewModelOneInstance.MINON_INJGASEXIT_EX.SetValore(value);
                            }
                        }

                    }
                    catch { }
                }
            }
        }

        public override KeyValuePair<object, ComboboxItemDefinition> SelectedValue
        {
            get
            {
                object val = Value;
                KeyValuePair<object, ComboboxItemDefinition> tempo = new KeyValuePair<object, ComboboxItemDefinition>();
                if (val != null && this.Options != null)
                {
                    // Tries an exact match first. Otherwise it takes the first option whose key is
                    // at least the value, so with options 16, 32 and 48 a value of 40 shows 48. A
                    // value above every option gives a default pair with a null Key.
                    tempo = Options.FirstOrDefault((KeyValuePair<object, ComboboxItemDefinition> x) => { return x.Key.ToString() == val.ToString(); });
                    if (tempo.Key == null)
                    {
                        for (int i = 0; i < Options.Count; i++)
                        {
                            if ((Options.ToList()[i].Key.ToInt32() >= val.ToInt32()))
                            {
                                tempo = Options.ToList()[i];
                                break;
                            }
                        }
                    }
                }
                return tempo;
            }
            set
            {
                // A pair with a null Key is ignored; otherwise the key goes through SetValore and
                // its exit check.
                if (value.Key != null)
                {
                    SetValore(value.Key);
                }
            }
        }
    }
}
