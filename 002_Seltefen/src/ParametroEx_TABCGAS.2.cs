/*
 * Formats the gas temperature compensation percentage for the row that Value selects, with a sign.
 */
using Seltefen.Priv;

namespace Seltefen
{
    public class ParametroEx_TABCGAS : ParametroEx
    {
        public ParametroEx_TABCGAS()
        {
            ParaNameList.Add(ParametersNameList.TAB_CGAS.ToString());
            ParaNameList.Add(ParametersNameList.COMP_TEMP_GAS_ACTIVE_0.ToString());
            Init();
        }

        public override string ValueMeasure
        {
            get
            {
                // Stays "---" while CHKCOMPTEMPGAS_EX is off, and also when
                // COMP_TEMP_GAS_PERC_<Value> is not found, where ParametroEx_TABCPRE would show
                // "0". Positive values get a "+": 4 gives "+4" and -3 gives "-3".
                var value = "---";
                var vm = Dispaccio.Instance.ViewModelOneInstance;
                if (Dispaccio.Instance.ViewModelOneInstance.CHKCOMPTEMPGAS_EX.ValueBool)
                {
                    var p = vm.GetParametroByName("COMP_TEMP_GAS_PERC_" + Value?.ToString());
                    if (p != null)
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
