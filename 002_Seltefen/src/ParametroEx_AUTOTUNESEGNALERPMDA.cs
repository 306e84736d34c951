/*
 * Lets the user choose the RPM signal source for the auto-tune and stores it in
 * ApplicationStatus.TUNEMEMORPM. Its choices are those of FILO_RPM_MASK, rebuilt on each
 * SetOptions call. The field is usable only at step 300, and only while SELRPMTEMP1 does not
 * exist.
 */
using System;

namespace Seltefen
{
    public class ParametroEx_AUTOTUNESEGNALERPMDA : ParametroEx
    {
        //#########################
        // COSTRUTTORE
        //#########################
        public ParametroEx_AUTOTUNESEGNALERPMDA()
        {
            this.Description = "par_021";
            this.Init();
            SetOptions();
        }

        //#########################
        // PROPERTY
        //#########################
        public override object Value
        {
            // restituisco il valore di default
            get { return Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMORPM; }
        }

        public override void SetValore(object Key)
        {
            // Stores the key as an int; the Value getter reads the same field.
            Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMORPM = Common.SELTEFENConvert.ToInt32(Key);
        }

        //#########################
        // METODI
        //#########################
        public override void SetOptions()
        {
            // effettuo la init
            if(Priv.Dispaccio.Instance.ViewModelOneInstance != null)
            {
                // FILO_RPM_MASK refreshes its own list first, and then this parameter takes its
                // Options. Without a ViewModelOneInstance, Options is left as it was.
                Priv.Dispaccio.Instance.ViewModelOneInstance.FILO_RPM_MASK.SetOptions();
                Options = Priv.Dispaccio.Instance.ViewModelOneInstance.FILO_RPM_MASK.Options;
            }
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

                // se in corso di attuazione il tuneup viene disabilitato
                if (Priv.Dispaccio.Instance.ViewModelOneInstance.SELRPMTEMP1.Exist)
                {
                    // SELRPMTEMP1.Exist takes precedence over the step, so while it is true the
                    // field stays disabled even at step 300.
                    return false;
                }

                // rendo visibile lo step "300"
                if (Common.SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value) == 300)
                {
                    _result = true;
                }

                return _result;
            }
        }

        public String Brush
        {
            get
            {
                // Lit only while Enabled, so it also stays dark while SELRPMTEMP1 exists.
                return Enabled ? "RossoAcceso" : "Transparent";
            }
        }
    }
}
