/*
 * Probe 2 counterpart of the lambda 1 value: it shows LAMBDA_VAL_2 over 1000 as "0.00" and is
 * gated by SONDA2_MASK instead of the probe 1 position, with no Visible override.
 */
using Seltefen.Common;
using Seltefen.Priv;
using System.Linq;

namespace Seltefen
{
    /// <summary>
    /// Description of ParametroEx_COCKPITLAMBDA2.
    /// </summary>
    public class ParametroEx_COCKPITLAMBDA2 : ParametroEx
    {
        public ParametroEx_COCKPITLAMBDA2()
        {
            ParaNameList.Add("SONDA2_MASK");
            ParaNameList.Add("TIPO_SONDA");
            ParaNameList.Add("LAMBDA_VAL_2");
            ParaNameList.Add("VK_MASK");
            Description = "txt_465";
            Init();
        }

        protected override void Calculate()
        {
            string output = "---";

            // Needs VK_MASK set, SONDA2_MASK above 0 and a known TIPO_SONDA code; otherwise "---"
            // stays. A raw 920 shows "0.92".
            if (Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool && Dispaccio.Instance.ViewModelOneInstance.SONDA2_MASK.Value.ToInt32() > 0)
                if (Dispaccio.Instance.LambdaSensorList.FirstOrDefault(x => x.CodSensor == SELTEFENConvert.ToString(Dispaccio.Instance.ViewModelOneInstance.TIPO_SONDA.Value)) != null) output = (Dispaccio.Instance.ViewModelOneInstance.LAMBDA_VAL_2.Value.ToDecimal() / 1000).ToString("0.00");

            ValueInternal = output;
        }
    }
}
