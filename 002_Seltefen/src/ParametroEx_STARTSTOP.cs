/*
 * Drives the STARSTOP_MASK flag. Calculate mirrors the stored mask as an integer, and SetValore
 * sends it through MotoreComunicazione. Enabled requires the configured user level and hybrid mode
 * off.
 */
using Seltefen.Priv;
using Seltefen.Common;

namespace Seltefen
{
    /// <summary>
    /// HOME --> SERVIZI/Start-Stop, cartellino Ex
    /// </summary>
    public class ParametroEx_STARTSTOP : ParametroEx
    {

        /// <summary>
        /// Constructor.
        /// </summary>
        public ParametroEx_STARTSTOP()
        {
            this.ParaNameList.Add("STARSTOP_MASK");
            CheckEnabledUserLevelDB("StartStop_EX", EnumUserLevel.Standard);
            Init();
        }

        /// <summary>
        /// Calculate
        /// </summary>
        protected override void Calculate()
        {
            this.ValueInternal = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.STARSTOP_MASK.Value);
        }

        /// <summary>
        /// SetValore
        /// </summary>
        /// <param name="Key">Chiave</param>
        public override void SetValore(object Key)
        {
            bool doUpdate = true;
            if (SELTEFENConvert.ToBoolean(Key))
            {
                // Enabling is silently dropped while ABILHYBRID_MASK is on; disabling always goes
                // through. The hybrid setting itself writes STARSTOP_MASK together with its own
                // flag.
                doUpdate = !Dispaccio.Instance.ViewModelOneInstance.ABILHYBRID_MASK.ValueBool;
            }

            if (doUpdate)
            {
                Dispaccio.Instance.MotoreComunicazione.RichiestaAggiornamentoParametro(Key, ParaNameList[0]);
            }
        }

        /// <summary>
        /// Abilitato
        /// </summary>
        public override bool Enabled
        {
            get
            {
                // The control is disabled below the required user level, and also while hybrid
                // mode is on, matching the block in SetValore.
                if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= this.EnabledUserLevel)
                {
                    if (Dispaccio.Instance.ViewModelOneInstance.ABILHYBRID_MASK.ValueBool)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
                else
                {
                    return false;
                }
            }
        }
    }
}
