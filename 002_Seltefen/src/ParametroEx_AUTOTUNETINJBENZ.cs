/*
 * Holds a raw petrol injection time set from elsewhere and presents it in two ways: Value returns
 * it divided by 100, and Description divides it by 1000 and appends the txt_027 unit text.
 */
namespace Seltefen
{
    public class ParametroEx_AUTOTUNETINJBENZ : ParametroEx
    {
        //#########################
        // CAMPI
        //#########################
        private double v;

        //#########################
        // COSTRUTTORE
        //#########################
        public ParametroEx_AUTOTUNETINJBENZ()
        {
            this.Init();
        }

        //#########################
        // PROPERTY
        //#########################
        public override object Value
        {
            // With v = 4250, Value gives 42.5 while Description reads 4.25.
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
                // A raw value of exactly 0 shows "---" instead of 0.00; writes to Description are
                // ignored.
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
