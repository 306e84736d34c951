/*
 * Formats the VBAT compensation percentage for the row that Value selects as signed text.
 */
using Seltefen.Priv;

namespace Seltefen
{
    public class ParametroEx_IDVALVBAT : ParametroEx
    {
        public ParametroEx_IDVALVBAT()
        {
            ParaNameList.Add(ParametersNameList.IDVALVBAT.ToString());
            ParaNameList.Add(ParametersNameList.COMP_VBAT_ACTIVE_0.ToString());
            Init();
        }

        public override string ValueMeasure
        {
            get
            {
                // Shows "---" while CHKCOMPVBAT_EX is off. Otherwise it reads
                // COMP_VBAT_PERC_<Value>, using 0 when that parameter is not found. Example: Value
                // 3 with COMP_VBAT_PERC_3 at 5 gives "+5", at -2 gives "-2", and at 0 gives "0".
                var value = "---";
                var vm = Dispaccio.Instance.ViewModelOneInstance;
                if (vm.CHKCOMPVBAT_EX.ValueBool)
                {
                    int perc = 0;
                    var p = vm.GetParametroByName("COMP_VBAT_PERC_" + Value?.ToString());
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
