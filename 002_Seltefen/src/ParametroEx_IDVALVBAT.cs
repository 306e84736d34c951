/*
 * Shows the battery-voltage compensation percentage for the current IDVALVBAT value, or "---"
 * while the CHKCOMPVBAT_EX check is off.
 */
using Seltefen.Common;
using Seltefen.Priv;

namespace Seltefen
{
    public class ParametroEx_IDVALVBAT : ParametroEx
    {
        public ParametroEx_IDVALVBAT()
        {
            ParaNameList.Add("IDVALVBAT");
            ParaNameList.Add("COMP_VBAT_ACTIVE_0");

            // Shall be at the end
            Init();
        }

        public override string ValueMeasure
        {
            get
            {
                // "---" is returned only when compensation is off.
                string retval = "---";
                if (Dispaccio.Instance.ViewModelOneInstance.CHKCOMPVBAT_EX.ValueBool)
                {
                    int value = 0;
                    // The current value is used as a suffix to choose which COMP_VBAT_PERC_
                    // parameter to read.
                    var par = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("COMP_VBAT_PERC_" + Value?.ToString());
                    if (par != null)
                    {
                        value = SELTEFENConvert.ToInt32(par.Value);
                    }
                    // Positive values get an explicit "+", so 5 shows as "+5", -2 as "-2" and 0 as
                    // "0". A missing parameter also shows "0".
                    retval = (value > 0 ? $"+{value}" : value.ToString());
                }

                return retval;
            }
        }
    }
}
