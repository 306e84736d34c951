/*
 * Shows the pressure compensation percentage for the current value. The table it reads depends on
 * MULTIAIR_MASK, and "---" is shown while CHKCOMPPRESSGAS_EX is off.
 */
using Seltefen.Common;
using Seltefen.Priv;

namespace Seltefen
{
    public class ParametroEx_TABCPRE : ParametroEx
    {
        public ParametroEx_TABCPRE()
        {
            ParaNameList.Add("TAB_CPRE");
            ParaNameList.Add("COMP_PRESS_GAS_ACTIVE_0");
            ParaNameList.Add("MULTIAIR_MASK");

            // Shall be at the end
            Init();
        }

        public override string ValueMeasure
        {
            get
            {
                string retval = "---";
                if (Dispaccio.Instance.ViewModelOneInstance.CHKCOMPPRESSGAS_EX.ValueBool)
                {
                    int value = 0;
                    // With MULTIAIR_MASK off, the COMP_PRESS_GAS_PERC_ rows are read; with it on,
                    // the COMP_MULTIAIR_PERC_ rows are read.
                    string nome = !Dispaccio.Instance.ViewModelOneInstance.MULTIAIR_MASK.ValueBool ? "COMP_PRESS_GAS_PERC_" : "COMP_MULTIAIR_PERC_";
                    var par = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(nome + Value?.ToString());
                    if (par != null)
                    {
                        value = SELTEFENConvert.ToInt32(par.Value);
                    }
                    // A missing parameter leaves value at 0, so "0" is shown rather than "---".
                    retval = (value > 0 ? $"+{value}" : value.ToString());
                }

                return retval;
            }
        }
    }
}
