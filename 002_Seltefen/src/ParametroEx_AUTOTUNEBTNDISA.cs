/*
 * Supplies a button whose caption is the translation of txt_248 and which is shown only while the
 * auto-tune is at step 1500, the same step at which the OBD button can appear.
 */
namespace Seltefen
{
    public class ParametroEx_AUTOTUNEBTNDISA : ParametroEx
    {
        //#########################
        // COSTRUTTORE
        //#########################
        public ParametroEx_AUTOTUNEBTNDISA()
        {
            this.Init();
        }

        //#########################
        // PROPERTY
        //#########################
        public override string Description
        {
            get
            {
                // Looked up again on every read rather than stored.
                return Priv.Dispaccio.Instance.GetTranslation("txt_248");
            }
        }

        public override bool Visible
        {
            get
            {
                // predisposizione
                bool _result = false;

                // patch per ADAT Tune - Crea Mappe
                int _stepTune = Common.SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value);

                // se allo step "1500"
                if (_stepTune == 1500)
                {
                    // Any step other than 1500 keeps the button hidden.
                    _result = true;
                }

                // ritorno
                return _result;

            }
        }
    }
}
