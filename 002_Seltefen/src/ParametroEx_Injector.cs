/*
 * Backs the injector-type combobox, with options built from Dispaccio.Instance.InjectorList and
 * keyed by injector code. Choosing one queues that injector's timing values and some derived
 * limits into Plist, then sends them all with a single Execute. Reading the selection maps the
 * stored ID_TIPO_INJ back to an option, falling back to the injector whose alternate code matches.
 * The options reflect InjectorList only as of the last SetOptions call, which the constructor
 * makes after Init.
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
    /// Tipo di iniettore = ParametroEx per il Combobox, il cartello di avviso per il cambio iniettore è inserito nel Parametro
    /// </summary>
    public class ParametroEx_Injector : ParametroEx
    {

        /// <summary>
        /// Constructor.
        /// </summary>
        public ParametroEx_Injector()
        {
            this.Description = "txt_030";
            this.ParaNameList.Add("ID_TIPO_INJ");
            Init();
            SetOptions();
        }

        /// <summary>
        /// SetOptions
        /// </summary>
        public override void SetOptions()
        {
            // The existing dictionary is reused and rebuilt from scratch; a duplicate CodInjector
            // in InjectorList would make Dictionary.Add throw.
            if (this.Options == null)
            {
                this.Options = new Dictionary<object, ComboboxItemDefinition>();
            }
            this.Options.Clear();
            foreach (Injector i in Dispaccio.Instance.InjectorList)
            {
                this.Options.Add(i.CodInjector, new ComboboxItemDefinition(i.Name));
            }
        }

        /// <summary>
        /// SetValore
        /// </summary>
        /// <param name="Key">Chiave</param>
        public override void SetValore(object Key)
        {
            // Key is compared in string form against CodInjector; an unknown code matches nothing,
            // so no parameter is queued and Execute is not called.
            Injector iniettore = Dispaccio.Instance.InjectorList.FirstOrDefault(x => x.CodInjector == Key.ToString());
            if (iniettore != null)
            {
                Dispaccio.Instance.Plist.Add("ID_TIPO_INJ", iniettore.CodInjector);
                Dispaccio.Instance.Plist.Add("MIN_TIME_PPG", iniettore.TimePeak);
                Dispaccio.Instance.Plist.Add("PWM_OFF", iniettore.PWM_Off);
                Dispaccio.Instance.Plist.Add("PWM_ON", iniettore.PWM_On);
                Dispaccio.Instance.Plist.Add("MINON_INJ_GAS", iniettore.MinimumOpenTime);
                Dispaccio.Instance.Plist.Add("TMORTOINJGAS", iniettore.DownTime);

                // MAX_TINJ_HEAT is half the minimum open time, rounded to a multiple of 16: 200 →
                // 6.25 → 6 → 96. Math.Round rounds halves to even, so 208 → 6.5 → 6 → 96.
                int vv = (int)(Math.Round(SELTEFENConvert.ToDouble(iniettore.MinimumOpenTime) / 2 / 16, 0) * 16);
                Dispaccio.Instance.Plist.Add("MAX_TINJ_HEAT", vv);

                if (Dispaccio.Instance.ViewModelOneInstance.TIMECURRLIMIT.Exist)
                {
                    // TimePeak is integer-divided by 1000 and clamped to 1..6: 3500 → 3, 800 → 0 →
                    // 1, 9000 → 9 → 6.
                    vv = iniettore.TimePeak / 1000;
                    if (vv < 1)
                    {
                        vv = 1;
                    }
                    else if (vv > 6)
                    {
                        vv = 6;
                    }
                    // The current limit is only ever lowered to the clamped value, never raised.
                    // Nothing is queued when TIMECURRLIMIT does not exist.
                    if (Dispaccio.Instance.ViewModelOneInstance.TIMECURRLIMIT.ValueDouble > vv)
                    {
                        Dispaccio.Instance.Plist.Add("TIMECURRLIMIT", vv);
                    }
                }

                Shared shared = new Shared();
                // CodInjector must convert to an integer here. The call comes before Execute, so
                // anything it adds to Plist goes out in the same batch.
                shared.Create_VBat_Tmorto(SELTEFENConvert.ToInt32(iniettore.CodInjector), true, EnumConstByte.ChangeInj);
                Dispaccio.Instance.Plist.Execute();
            }
        }
        private void ResetValue()
        {
            System.Threading.Thread.Sleep(300);
            Dispaccio.Instance.GetMessageParameter("ID_TIPO_INJ").DoChangeEvent(true);
        }

        /// <summary>
        /// SelectedValue
        /// </summary>
        public override KeyValuePair<object, ComboboxItemDefinition> SelectedValue
        {
            get
            {
                // Value is the raw stored ID_TIPO_INJ; matching compares string forms, so 5 and
                // "5" are equal.
                object vv = Value;
                KeyValuePair<object, ComboboxItemDefinition> d = new KeyValuePair<object, ComboboxItemDefinition>();
                if (vv != null && this.Options != null)
                {
                    d = this.Options.FirstOrDefault(delegate (KeyValuePair<object, ComboboxItemDefinition> x) { return x.Key.ToString() == vv.ToString(); });
                    // A default KeyValuePair has a null Key, which marks that there was no direct
                    // match. In that case, when the stored code equals an injector's
                    // CodInjectorAlter, that injector's main-code option is shown instead.
                    if (d.Key == null)
                    {
                        //ricerca per iniettore alternativo
                        Injector inj = Dispaccio.Instance.InjectorList.FirstOrDefault(x => x.CodInjectorAlter.ToString() == vv.ToString());
                        if (inj != null)
                        {
                            d = this.Options.FirstOrDefault(delegate (KeyValuePair<object, ComboboxItemDefinition> x) { return x.Key.ToString() == inj.CodInjector.ToString(); });
                        }
                    }
                }
                return d;
            }
            set
            {
                // A pair with a null Key, as returned by the getter when nothing matches, is
                // ignored. Any other key goes through SetValore.
                if (value.Key != null)
                {
                    SetValore(value.Key);
                }
            }
        }

        /// <summary>
        /// ValueBool
        /// </summary>
        public override bool ValueBool => false;
    }
}
