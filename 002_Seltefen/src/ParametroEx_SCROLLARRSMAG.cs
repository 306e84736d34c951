using Seltefen.Common;
using Seltefen.Priv;

namespace Seltefen
{
    /// <summary>
    /// Barra di scorrimento su COMP_SMAG_ACTIVE_1, la seconda parola della compensazione di
    /// smagrimento; modificabile solo con la compensazione attiva (CHKCOMPACCEL_EX).
    /// </summary>
    public class ParametroEx_SCROLLARRSMAG : ParametroEx
    {
        public ParametroEx_SCROLLARRSMAG()
        {
            ParaNameList.Add("COMP_SMAG_ACTIVE_1");
            ParaNameList.Add(ParametersNameList.COMP_SMAG_ACTIVE_0.ToString());
            Init();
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
