/*
 * Shows the absolute gas pressure with the unit of PRESS_GAS_ABS, and hides it unless the
 * absolute-pressure compensation flag is set.
 */
using Seltefen.Common;
using Seltefen.Priv;

namespace Seltefen
{
    /// <summary>
    /// Pressione gas assoluta (PRESS_GAS_ABS), visibile solo quando la compensazione usa la
    /// pressione assoluta (USE_ABSOLUTE_PRESSURE_COMP).
    /// </summary>
    public class ParametroEx_PRESSGAS_ABS : ParametroEx
    {
        public ParametroEx_PRESSGAS_ABS()
        {
            ParaNameList.Add(ParametersNameList.PRESS_GAS_ABS.ToString());
            ParaNameList.Add(ParametersNameList.USE_ABSOLUTE_PRESSURE_COMP.ToString());
            Description = "txt_606";
            Init();
        }

        public override string ValueMeasure
        {
            get
            {
                // The unit is borrowed from PRESS_GAS_ABS rather than from this object's own
                // measure.
                return Dispaccio.Instance.ViewModelOneInstance.PRESS_GAS_ABS.ValueMeasure;
            }
        }

        public override bool Visible
        {
            get
            {
                // Read on each access, so visibility follows the current flag value.
                return Dispaccio.Instance.ViewModelOneInstance.USE_ABSOLUTE_PRESSURE_COMP.ValueBool;
            }
        }
    }
}
