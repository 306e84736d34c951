/*
 * Formats the MULTIAIR compensation percentage for the row that Value selects, and follows
 * TAB_CPRE, COMP_MULTIAIR_ACTIVE_0 and MULTIAIR_MASK.
 */
using Seltefen.Priv;

namespace Seltefen
{
    public class ParametroEx_TABCMULTI : ParametroEx
    {
        public ParametroEx_TABCMULTI()
        {
            ParaNameList.Add(ParametersNameList.TAB_CPRE.ToString());
            ParaNameList.Add(ParametersNameList.COMP_MULTIAIR_ACTIVE_0.ToString());
            ParaNameList.Add(ParametersNameList.MULTIAIR_MASK.ToString());
            Init();
        }

        public override string ValueMeasure
        {
            get
            {
                var value = "---";
                var vm = Dispaccio.Instance.ViewModelOneInstance;
                // CHKCOMPPRESSGAS_EX and MULTIAIR_MASK must both be true; if either is false,
                // "---" is shown.
                if (vm.CHKCOMPPRESSGAS_EX.ValueBool && vm.MULTIAIR_MASK.ValueBool)
                {
                    // A row that is missing or not yet read shows 0, as in TABCPRE.
                    var perc = Common.SELTEFENConvert.ToInt32(vm.GetParametroByName("COMP_MULTIAIR_PERC_" + Value?.ToString())?.Value);
                    value = perc.ToString();
                    // Only positive numbers get a "+": 6 gives "+6", 0 gives "0" and -4 gives
                    // "-4".
                    if (perc > 0)
                    {
                        value = "+" + perc.ToString();
                    }
                }

                return value;
            }
        }
    }
}
