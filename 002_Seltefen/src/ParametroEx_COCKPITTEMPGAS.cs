/*
 * Passes the TEMP_1 measure through unchanged but shows "---" whenever TIPO_SENS_TEMP_GAS equals
 * 15; no mask or user level is checked.
 */
using Seltefen.Priv;

namespace Seltefen
{
    /// <summary>
    /// Description of ParametroEx_COCKPITTEMPGAS.
    /// </summary>
    public class ParametroEx_COCKPITTEMPGAS : ParametroEx
    {
        public ParametroEx_COCKPITTEMPGAS()
        {
            ParaNameList.Add("TEMP_1");
            ParaNameList.Add("TIPO_SENS_TEMP_GAS");
            Init();
        }

        protected override void Calculate()
        {
            string output = "---";

            if (Dispaccio.Instance.ViewModelOneInstance.TIPO_SENS_TEMP_GAS.ValueDouble != 15)
                output = Dispaccio.Instance.ViewModelOneInstance.TEMP_1.ValueMeasure;

            ValueInternal = output;
        }

    }
}
