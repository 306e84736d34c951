/*
 * Controls SERVIZI_MASK and writes it directly through
 * MotoreComunicazione.RichiestaAggiornamentoParametro rather than through a Plist batch. Calculate
 * reads the current mask back from the view model.
 */
using System;
using Seltefen.Common;
using Seltefen.Priv;

namespace Seltefen
{
    public class ParametroEx_SERVIZI : ParametroEx
    {
        public ParametroEx_SERVIZI()
        {
            ParaNameList.Add(ParametersNameList.SERVIZI_MASK.ToString());
            Init();
        }

        protected override void Calculate()
        {
            int Val = 0;

            Val = Dispaccio.Instance.ViewModelOneInstance.SERVIZI_MASK.Value.ToInt32();
            ValueInternal = Val;
        }

        public override void SetValore(object Key)
        {
            // Switching on is dropped without any message while ABILSTACCAPOMPA_MASK is set.
            // Switching off always goes through.
            bool flagInizializzazione = true;
            if (Key.ToBoolean())
            {
                flagInizializzazione = !Dispaccio.Instance.ViewModelOneInstance.ABILSTACCAPOMPA_MASK.ValueBool;
            }
            if (flagInizializzazione == true)
            {
                // If any of the three view-model values is nonzero, switching on shows the txt_292
                // alert, but the write still happens.
                if (Convert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.ABILMAXDUTYMASK_EX.Value) != 0 ||
                    Convert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.MaxPwr_EX.Value) != 0 ||
                    Convert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.MinPwr_EX.Value) != 0)
                {
                    if (Convert.ToBoolean(Key))
                    {
                        Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_292"), true);
                    }
                }
                Dispaccio.Instance.MotoreComunicazione.RichiestaAggiornamentoParametro(Key, ParaNameList[0]);
            }
        }

        /// <summary>
        /// Disabled while ABILSTACCAPOMPA_MASK is set, matching the check in SetValore.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                return (Dispaccio.Instance.ViewModelOneInstance.ABILSTACCAPOMPA_MASK.ValueBool ? false : true);
            }
        }
    }
}
