/*
 * Formats the pressure compensation percentage for the row that Value selects, reading it from
 * either the COMP_PRESS_GAS table or the COMP_MULTIAIR table.
 */
using Seltefen.Priv;

namespace Seltefen
{
    public class ParametroEx_TABCPRE : ParametroEx
    {
        public ParametroEx_TABCPRE()
        {
            ParaNameList.Add(ParametersNameList.TAB_CPRE.ToString());
            ParaNameList.Add(ParametersNameList.COMP_PRESS_GAS_ACTIVE_0.ToString());
            ParaNameList.Add(ParametersNameList.MULTIAIR_MASK.ToString());
            Init();
        }

        public override string ValueMeasure
        {
            get
            {
                var value = "---";
                var vm = Dispaccio.Instance.ViewModelOneInstance;
                if (vm.CHKCOMPPRESSGAS_EX.ValueBool)
                {
                    var perc = 0;
                    var strPara = string.Empty;
                    // MULTIAIR_MASK picks the table. False reads COMP_PRESS_GAS_PERC_<Value> and
                    // true reads COMP_MULTIAIR_PERC_<Value>, so the same row can show a different
                    // figure when the mask changes.
                    if (!vm.MULTIAIR_MASK.ValueBool)
                    {
                        strPara = "COMP_PRESS_GAS_PERC_";
                    }
                    else
                    {
                        strPara = "COMP_MULTIAIR_PERC_";
                    }
                   
                    var p = vm.GetParametroByName(strPara + Value?.ToString());
                    // A parameter that is not found leaves perc at 0, shown as "0" rather than
                    // "---". "---" appears only while CHKCOMPPRESSGAS_EX is off.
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
