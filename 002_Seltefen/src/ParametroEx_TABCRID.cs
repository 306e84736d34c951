/*
 * Shows the water-temperature compensation percentage for the current TAB_CRID value, or "---"
 * while CHKCOMPTEMPACQUA_EX is off.
 */
using Seltefen.Common;
using Seltefen.Priv;

namespace Seltefen
{
    public class ParametroEx_TABCRID : ParametroEx
    {
        public ParametroEx_TABCRID()
        {
            ParaNameList.Add("TAB_CRID");
            ParaNameList.Add("COMP_TEMP_ACQUA_ACTIVE_0");

            // Shall be at the end
            Init();
        }

        public override string ValueMeasure
        {
            get
            {
                string retval = "---";
                if (Dispaccio.Instance.ViewModelOneInstance.CHKCOMPTEMPACQUA_EX.ValueBool)
                {
                    // The current value selects which COMP_TEMP_ACQUA_PERC_ parameter is read.
                    var par = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("COMP_TEMP_ACQUA_PERC_" + Value?.ToString());
                    if (par != null)
                    {
                        int value = SELTEFENConvert.ToInt32(par.Value);
                        // Positive values get a "+" prefix. A missing parameter leaves "---".
                        retval = (value > 0 ? $"+{value}" : value.ToString());
                    }
                }

                return retval;
            }
        }
    }
}
