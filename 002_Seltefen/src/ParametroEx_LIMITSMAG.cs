using Seltefen.Common;
using Seltefen.Priv;

namespace Seltefen
{
    /// <summary>
    /// Limite della tabella di smagrimento: l'ultimo punto COMP_SMAG_VAL_14, con le opzioni del
    /// Parametro; modificabile solo con la compensazione attiva (CHKCOMPACCEL_EX).
    /// </summary>
    public class ParametroEx_LIMITSMAG : ParametroEx
    {
        public ParametroEx_LIMITSMAG()
        {
            ParaNameList.Add("COMP_SMAG_VAL_14");
            ParaNameList.Add(ParametersNameList.COMP_SMAG_ACTIVE_0.ToString());
            Init();
            SetOptions();
        }

        public override bool Enabled
        {
            get
            {
                return Dispaccio.Instance.ViewModelOneInstance.CHKCOMPACCEL_EX.ValueBool && base.Enabled;
            }
        }
    }
}
