/*
 * Shows the MULTIAIR compensation percentage for the current value, but only when both pressure
 * compensation and MULTIAIR_MASK are on.
 */
using Seltefen.Common;
using Seltefen.Priv;

namespace Seltefen
{
    public class ParametroEx_TABCMULTI : ParametroEx
    {
        public ParametroEx_TABCMULTI()
        {
            ParaNameList.Add("TAB_CPRE");
            ParaNameList.Add("COMP_MULTIAIR_ACTIVE_0");
            ParaNameList.Add("MULTIAIR_MASK");

            // Shall be at the end
            Init();
        }

        public override string ValueMeasure
        {
            get
            {
                string retval = "---";
                // If either flag is off the result is "---", even when a percentage exists.
                if (Dispaccio.Instance.ViewModelOneInstance.CHKCOMPPRESSGAS_EX.ValueBool && Dispaccio.Instance.ViewModelOneInstance.MULTIAIR_MASK.ValueBool)
                {
                    // The current value selects which COMP_MULTIAIR_PERC_ parameter is read.
                    int value = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("COMP_MULTIAIR_PERC_" + Value?.ToString())?.Value);
                    retval = (value > 0 ? $"+{value}" : value.ToString());
                }

                return retval;
            }
        }
    }
}
