/*
 * Offers the engine type as a fixed three-entry choice for the auto-tune and stores it in
 * ApplicationStatus.TUNEMEMOMOTOR. The list is built in the constructor, and the field is usable
 * and highlighted only at step 500.
 */
using System;
using System.Collections.Generic;

namespace Seltefen
{
    public class ParametroEx_AUTOTUNETIPOMOTORE : ParametroEx
    {
        public ParametroEx_AUTOTUNETIPOMOTORE()
        {
            this.Description = "txt_435";
            this.Init();
            SetOptions();
        }

        //#########################
        // PROPERTY
        //#########################
        public override object Value
        {
            // restituisco il valore di default
            get { return Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOMOTOR; }
        }

        public override void SetValore(object Key)
        {
            // Keys arrive as objects and are stored through ToInt32, so the keys 0, 1 and 2 below
            // come back unchanged through Value.
            Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOMOTOR = Common.SELTEFENConvert.ToInt32(Key);
        }

        //#########################
        // METODI
        //#########################
        public override void SetOptions()
        {
            // effettuo la init
            if (Options == null)
                Options = new Dictionary<object, ComboboxItemDefinition>();

            // reimposto
            Options.Clear();

            // Keys are fixed at 0, 1 and 2, with translated labels txt_436, par_025 and par_046.
            // The Clear above stops a second call from adding them twice, which Dictionary.Add
            // would reject.
            Options.Add(0, new ComboboxItemDefinition(Priv.Dispaccio.Instance.GetTranslation("txt_436")));
            Options.Add(1, new ComboboxItemDefinition(Priv.Dispaccio.Instance.GetTranslation("par_025")));
            Options.Add(2, new ComboboxItemDefinition(Priv.Dispaccio.Instance.GetTranslation("par_046")));
        }

        //#########################
        // PROPERTY
        //#########################
        public override bool Enabled
        {
            get
            {
                // predisposizione
                bool _result = false;

                // rendo visibile lo step "500"
                if (Common.SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value) == 500)
                {
                    // Editable only at step 500, the step whose prompt is txt_433.
                    _result = true;
                }

                return _result;
            }
        }

        public String Brush
        {
            get
            {
                // Lit only while Enabled.
                return Enabled ? "RossoAcceso" : "Transparent";
            }
        }
    }
}
