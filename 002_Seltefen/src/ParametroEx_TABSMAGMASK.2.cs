/*
 * Backs a cell of the acceleration compensation table. Value is the row index,
 * COMP_SMAG_PERC_<Value> supplies the percentage shown, and a brush name follows STATO_ALIM. Both
 * numeric outputs depend on CHKCOMPACCEL_EX.
 */
using Seltefen.Common;
using Seltefen.Priv;
using System.Windows.Media;

namespace Seltefen
{
    public class ParametroEx_TABSMAGMASK : ParametroEx
    {
        public ParametroEx_TABSMAGMASK()
        {
            ParaNameList.Add(ParametersNameList.TAB_SMAG_MASK.ToString());
            ParaNameList.Add(ParametersNameList.STATO_ALIM.ToString());
            ParaNameList.Add(ParametersNameList.COMP_SMAG_ACTIVE_0.ToString());
            Init();
        }
        
        public string Brush
        {
            get
            {
                string value = string.Empty;
                // A STATO_ALIM of 0 picks "RossoAcceso" and any other value picks "VerdeAcceso".
                // Assignments to Brush are discarded.
                if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.Value) == 0)
                {
                    value = "RossoAcceso";
                }
                else
                {
                    value = "VerdeAcceso";
                }

                return value;
            }
            set
            {

            }
        }

        public override double ValueDouble
        {
            get
            {
                // Returns -1.0 while CHKCOMPACCEL_EX is off and the base value only while it is
                // on. Assignments are discarded.
                var value = -1.0;
                if (Dispaccio.Instance.ViewModelOneInstance.CHKCOMPACCEL_EX.ValueBool)
                {
                    value = base.ValueDouble;
                }

                return value;
            }
            set
            {

            }
        }

        public override string ValueMeasure
        {
            get
            {
                var value = "---";
                // With the check on, COMP_SMAG_PERC_<Value> is read, and positive percentages get
                // a "+": 8 gives "+8" and -5 gives "-5".
                if (Dispaccio.Instance.ViewModelOneInstance.CHKCOMPACCEL_EX.ValueBool)
                {
                    var percprm = SELTEFENConvert.ToInt32( Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("COMP_SMAG_PERC_" + Value?.ToString()).Value);
                    value = percprm.ToString();
                    if (percprm > 0)
                    {
                        value = "+" + percprm.ToString();
                    }
                }

                return value;
            }
        }
    }
}
