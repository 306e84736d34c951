/*
 * Drives the auto-tune progress bar. It holds a number set from elsewhere and shows the bar only
 * on steps 800, 801, 900, 901, 1001 and 1200.
 */
namespace Seltefen
{
    public class ParametroEx_AUTOTUNEPROGRESSBAR : ParametroEx
    {
        //#########################
        // CAMPI
        //#########################
        private double v;

        //#########################
        // COSTRUTTORE
        //#########################
        public ParametroEx_AUTOTUNEPROGRESSBAR()
        {
            this.Init();
        }

        //#########################
        // PROPERTY
        //#########################
        public override bool Visible
        {
            // The direct (int) cast unboxes AUTOTUNESTEP.Value, which that parameter returns as a
            // boxed int; the other auto-tune controls convert with SELTEFENConvert.ToInt32
            // instead.
            get
            {
                // predisposizione
                bool _result = false;


                // patch per ADAT Tune - Crea Mappe
                int _stepTune = (int)Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value;

                // rendo visibile la progressbar sugli step "800/801/900/901/1001/1200"
                if (_stepTune == 800 || _stepTune == 801 || _stepTune == 900 || _stepTune == 901 || _stepTune == 1001 || _stepTune == 1200)
                {
                    _result = true;
                }
                return _result;

            }
        }

        public override object Value
        {
            get { return Common.SELTEFENConvert.ToDouble(v); }
            set
            {
                // Every write is converted to double and raises the notification, even when the
                // number has not changed.
                v = Common.SELTEFENConvert.ToDouble(value);
                this.ForceUPropertyChangedEvent();
            }
        }
    }
}
