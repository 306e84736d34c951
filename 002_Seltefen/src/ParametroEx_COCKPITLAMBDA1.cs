/*
 * Shows lambda probe 1 as LAMBDA_VAL_1 divided by 1000 with two decimals, or "---"; the value is
 * visible only when the firmware's hardware has at least one lambda input channel.
 */
using Seltefen.Common;
using Seltefen.Priv;
using System.Linq;

namespace Seltefen
{
    /// <summary>
    /// Description of ParametroEx_COCKPITLAMBDA1.
    /// </summary>
    public class ParametroEx_COCKPITLAMBDA1 : ParametroEx
    {
        public ParametroEx_COCKPITLAMBDA1()
        {
            ParaNameList.Add("POS_SONDA1");
            ParaNameList.Add("TIPO_SONDA");
            ParaNameList.Add("LAMBDA_VAL_1");
            ParaNameList.Add("VK_MASK");
            Description = "txt_323";
            Init();
        }

        protected override void Calculate()
        {
            string output = "---";

            // All three must hold: VK_MASK is set, POS_SONDA1 is above 0, and TIPO_SONDA matches a
            // CodSensor in LambdaSensorList. For example, a raw 1450 shows "1.45".
            if (Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool && Dispaccio.Instance.ViewModelOneInstance.POS_SONDA1.ValueDouble > 0)
                if (Dispaccio.Instance.LambdaSensorList.FirstOrDefault(x => x.CodSensor == SELTEFENConvert.ToString(Dispaccio.Instance.ViewModelOneInstance.TIPO_SONDA.Value)) != null) output = (Dispaccio.Instance.ViewModelOneInstance.LAMBDA_VAL_1.Value.ToDecimal() / 1000).ToString("0.00");

            ValueInternal = output;
        }

        public override bool Visible
        {
            get
            {
                return Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse.Hardware.NumLambdaInputChannels > 0;
            }
        }
    }

}
