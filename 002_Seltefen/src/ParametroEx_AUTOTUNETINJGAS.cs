/*
 * Gas counterpart of the same scaling. A raw injection time set from elsewhere is read back
 * divided by 100 through Value, and divided by 1000 with the txt_027 unit through Description.
 */
namespace Seltefen
{
    public class ParametroEx_AUTOTUNETINJGAS : ParametroEx
    {
        //#########################
        // CAMPI
        //#########################
        private double v;

        //#########################
        // COSTRUTTORE
        //#########################
        public ParametroEx_AUTOTUNETINJGAS()
        {
            this.Init();
        }

        //#########################
        // PROPERTY
        //#########################
        public override object Value
        {
            // v = 3000 gives a Value of 30 and a Description of 3.00.
            get { return Common.SELTEFENConvert.ToDouble(v) / 100.0; }
            set
            {
                v = Common.SELTEFENConvert.ToDouble(value);
                this.ForceUPropertyChangedEvent();
            }
        }

        public override string Description
        {
            get
            {
                // Zero shows "---", and the Description setter discards writes.
                string _result = "---";
                if (v != 0)
                {
                    _result = (v / 1000.0).ToString("0.00") + " "
                                + Priv.Dispaccio.Instance.GetTranslation("txt_027");
                }
                return _result;
            }
            set
            {
            }
        }
    }
}
