/*
 * Formats the water temperature compensation percentage for the row that Value selects, with a
 * sign.
 */
using Seltefen.Priv;

namespace Seltefen
{
    public class ParametroEx_TABCRID : ParametroEx
    {
        public ParametroEx_TABCRID()
        {
            ParaNameList.Add(ParametersNameList.TAB_CRID.ToString());
            ParaNameList.Add(ParametersNameList.COMP_TEMP_ACQUA_ACTIVE_0.ToString());
            Init();
        }

        public override string ValueMeasure
        {
            get
            {
                var value = "---";
                var vm = Dispaccio.Instance.ViewModelOneInstance;
                // Stays "---" while CHKCOMPTEMPACQUA_EX is off, and also when
                // COMP_TEMP_ACQUA_PERC_<Value> is not found. Otherwise positive values get a "+":
                // 7 gives "+7" and -2 gives "-2".
                if (vm.CHKCOMPTEMPACQUA_EX.ValueBool)
                {
                    var p = vm.GetParametroByName("COMP_TEMP_ACQUA_PERC_" + Value?.ToString());
                    if (p !=null)
                    {
                        var percprm = Common.SELTEFENConvert.ToInt32(p.Value);
                        value = percprm.ToString();
                        if (percprm > 0)
                        {
                            value = "+" + percprm.ToString();
                        }
                    }
                }

                return value;
            }
        }
    }
}
