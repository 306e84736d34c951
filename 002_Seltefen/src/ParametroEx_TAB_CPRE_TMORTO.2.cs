/*
 * Formats the TMORTO compensation percentage for the row that Value selects, with a sign.
 */
using Seltefen.Priv;

namespace Seltefen
{
    public class ParametroEx_TAB_CPRE_TMORTO : ParametroEx
    {
        public ParametroEx_TAB_CPRE_TMORTO()
        {
            ParaNameList.Add(ParametersNameList.TAB_CPRE.ToString());
            ParaNameList.Add(ParametersNameList.COMP_TMORTO_ACTIVE.ToString());
            Init();
        }

        public override string ValueMeasure
        {
            get
            {
                string value = "---";
                var vm = Dispaccio.Instance.ViewModelOneInstance;
                // Shows "---" while CHKCOMPTMORTO_EX is off. Otherwise it reads
                // COMP_TMORTO_PERC_<Value>, using 0 when that parameter is not found. Example: 3
                // gives "+3", 0 gives "0" and -1 gives "-1".
                if (vm.CHKCOMPTMORTO_EX.ValueBool)
                {
                    int perc = 0;
                    var p = vm.GetParametroByName("COMP_TMORTO_PERC_" + Value?.ToString());
                    if (p != null)
                    {
                        perc = Common.SELTEFENConvert.ToInt32(p.Value);
                    }

                    value = perc.ToString();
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
