/*
 * Shows the dead-time compensation percentage for the current TAB_CPRE value, or "---" while
 * CHKCOMPTMORTO_EX is off.
 */
using Seltefen.Common;
using Seltefen.Priv;

namespace Seltefen
{
    public class ParametroEx_TAB_CPRE_TMORTO : ParametroEx
    {
        public ParametroEx_TAB_CPRE_TMORTO()
        {
            ParaNameList.Add("TAB_CPRE");
            ParaNameList.Add("COMP_TMORTO_ACTIVE");

            // Shall be at the end
            Init();
        }

        public override string ValueMeasure
        {
            get
            {
                string retval = "---";
                if (Dispaccio.Instance.ViewModelOneInstance.CHKCOMPTMORTO_EX.ValueBool)
                {
                    int value = 0;
                    // The current value selects which COMP_TMORTO_PERC_ parameter is read.
                    var par = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("COMP_TMORTO_PERC_" + Value?.ToString());
                    if (par != null)
                    {
                        value = SELTEFENConvert.ToInt32(par.Value);
                    }
                    // A missing parameter shows "0". Positive values get a "+" prefix, so 4 shows
                    // as "+4".
                    retval = (value > 0 ? $"+{value}" : value.ToString());
                }

                return retval;
            }
        }
    }
}
