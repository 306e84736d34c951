/*
 * Drives the SERVIZI_MASK flag. Calculate mirrors the stored mask as an integer, and SetValore
 * sends a new value straight to MotoreComunicazione. Enabled greys the control out while
 * ABILSTACCAPOMPA_MASK is on.
 */
using System;
using Seltefen.Common;
using Seltefen.Priv;

namespace Seltefen
{
    /// <summary>
    /// HOME --> SERVIZI/Stacca pompa
    /// </summary>
    public class ParametroEx_SERVIZI : ParametroEx
    {

        /// <summary>
        /// Constructor.
        /// </summary>
        public ParametroEx_SERVIZI()
        {
            this.ParaNameList.Add("SERVIZI_MASK");
            Init();
        }

        /// <summary>
        /// Calculate
        /// </summary>
        protected override void Calculate()
        {
            int cont = 0;
            cont = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.SERVIZI_MASK.Value);
            this.ValueInternal = cont;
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
                // Turning the flag on is silently dropped while ABILSTACCAPOMPA_MASK is set;
                // turning it off always goes through.
                doUpdate = !(Dispaccio.Instance.ViewModelOneInstance.ABILSTACCAPOMPA_MASK.ValueBool);
            }

            if (doUpdate)
            {
                // If any of the max-duty, max-power or min-power settings is non-zero, enabling
                // shows the txt_292 warning but still sends the value; disabling shows nothing.
                if (Convert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.ABILMAXDUTYMASK_EX.Value) != 0 ||
                    Convert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.MaxPwr_EX.Value) != 0||
                    Convert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.MinPwr_EX.Value) != 0)
                {
                    if (Convert.ToBoolean(Key))
                    {
                        Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_292"), true);
                    }
                }
                // Unlike the Plist-based settings, this sends a single update request for this
                // parameter only, with no Execute batch.
                Dispaccio.Instance.MotoreComunicazione.RichiestaAggiornamentoParametro(Key, this.ParaNameList[0]);
            }
        }

        /// <summary>
        /// Abilitato
        /// </summary>
        public override bool Enabled
        {
            get
            {
                // This is the same condition that blocks enabling in SetValore.
                if (Dispaccio.Instance.ViewModelOneInstance.ABILSTACCAPOMPA_MASK.ValueBool)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }
    }
}
