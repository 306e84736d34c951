/*
 * Drives a display item from the accelerator compensation table, with a status colour, a numeric
 * value and a signed percentage.
 */
using Seltefen.Common;
using Seltefen.Priv;

namespace Seltefen
{
    public class ParametroEx_TABSMAGMASK : ParametroEx
    {
        public ParametroEx_TABSMAGMASK()
        {
            ParaNameList.Add("TAB_SMAG_MASK");
            ParaNameList.Add("STATO_ALIM");
            ParaNameList.Add("COMP_SMAG_ACTIVE_0");

            // Shall be at the end
            Init();
        }

        public string Brush
        {
            get
            {
                // Any nonzero STATO_ALIM returns "VerdeAcceso"; 0 returns "RossoAcceso". The
                // setter ignores what is assigned.
                if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.Value) != 0)
                    return "VerdeAcceso";
                else
                    return "RossoAcceso";
            }
            set { }
        }

        public override double ValueDouble
        {
            get
            {
                // -1 marks the value as unavailable while CHKCOMPACCEL_EX is off; otherwise the
                // base value is passed through. The setter ignores what is assigned.
                double retval = -1;
                if (Dispaccio.Instance.ViewModelOneInstance.CHKCOMPACCEL_EX.ValueBool)
                    retval = base.ValueDouble;
                return retval;
            }
            set
            {
            }
        }

        public override string ValueMeasure
        {
            get
            {
                string retval = "---";

                if (Dispaccio.Instance.ViewModelOneInstance.CHKCOMPACCEL_EX.ValueBool)
                {
                    // The current value selects which COMP_SMAG_PERC_ parameter is read; a missing
                    // parameter gives null here.
                    var valuePercString = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("COMP_SMAG_PERC_" + Value?.ToString())?.Value;

                    int value = SELTEFENConvert.ToInt32(valuePercString);
                    retval = (value > 0 ? $"+{value}" : value.ToString());
                }

                return retval;
            }
        }
    }
}
