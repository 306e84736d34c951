/*
 * Controls STARSTOP_MASK and writes it directly through RichiestaAggiornamentoParametro. Switching
 * it on is refused while ABILHYBRID_MASK is set; the hybrid parameter also writes this mask.
 */
using Seltefen.Common;
using Seltefen.Priv;

namespace Seltefen
{
    public class ParametroEx_STARTSTOP : ParametroEx
    {
        public ParametroEx_STARTSTOP()
        {
            ParaNameList.Add(ParametersNameList.STARSTOP_MASK.ToString());
            CheckEnabledUserLevelDB("StartStop_EX", EnumUserLevel.Standard);
            Init();
        }

        protected override void Calculate()
        {
            ValueInternal = Dispaccio.Instance.ViewModelOneInstance.STARSTOP_MASK.Value.ToInt32();
        }
        public override void SetValore(object Key)
        {
            bool flag = true;
            // Switching off is never blocked, and a refused switch-on shows no message.
            if (Key.ToBoolean())
            {
                flag = !Dispaccio.Instance.ViewModelOneInstance.ABILHYBRID_MASK.ValueBool;
            }
            if (flag)
            {
                Dispaccio.Instance.MotoreComunicazione.RichiestaAggiornamentoParametro(Key, ParaNameList[0]);
            }
        }

        public override bool Enabled
        {
            get
            {
                // Enabled needs both the configured user level and the hybrid mask off.
                return (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= this.EnabledUserLevel) ? (Dispaccio.Instance.ViewModelOneInstance.ABILHYBRID_MASK.ValueBool ? false : true) : false;
            }
        }
    }
}
