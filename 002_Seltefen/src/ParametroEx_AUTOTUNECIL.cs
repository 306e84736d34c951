/*
 * Offers the cylinder count as a combo box choice for the auto-tune and stores it in
 * ApplicationStatus.TUNEMEMOCIL rather than in the parameter itself. The choices are built in the
 * constructor, and the field is editable and highlighted only at step 200.
 */
using System;
using System.Collections.Generic;

namespace Seltefen
{
    public class ParametroEx_AUTOTUNECIL : ParametroEx
    {
        //#########################
        // COSTRUTTORE
        //#########################
        public ParametroEx_AUTOTUNECIL()
        {
            this.Description = "par_012";
            this.Init();
            SetOptions();
        }

        //#########################
        // METODI
        //#########################
        public override void SetOptions()
        {
            Common.Shared _shared = new Common.Shared();

            // GetMaxCilinder sets the top of the list. The choices run from 1 up to it with 7 left
            // out, so a maximum of 8 gives 1, 2, 3, 4, 5, 6 and 8, and a maximum below 1 gives no
            // choices.
            int _totalamount = _shared.GetMaxCilinder();

            if (Options == null)
                Options = new Dictionary<object, ComboboxItemDefinition>();

            // Clearing before refilling stops a repeat call from adding the same integer keys
            // twice, which Dictionary.Add would reject with an exception.
            Options.Clear();
            for (int i = 1; i <= _totalamount; i++)
            {
                if (i != 7)
                {
                    Options.Add(i, new ComboboxItemDefinition(i.ToString()));
                }
            }
        }

        //#########################
        // PROPERTY
        //#########################
        public override object Value
        {
            // restituisco il valore di default
            get { return Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOCIL; }
        }

        public override void SetValore(object Key)
        {
            // The chosen key is stored as an int, and Value reads it back from the same field.
            Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOCIL = Common.SELTEFENConvert.ToInt32(Key);
        }

        public override bool Enabled
        {
            get
            {
                // predisposizione
                bool _result = false;


                // rendo visibile lo step "200"
                if (Common.SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value) == 200)
                {
                    // Editable only at step 200, the step whose prompt is txt_428.
                    _result = true;
                }

                return _result;
            }
        }

        public String Brush
        {
            get
            {
                // Brush follows Enabled, so the field is lit only at step 200.
                return Enabled ? "RossoAcceso" : "Transparent";
            }
        }
    }
}
