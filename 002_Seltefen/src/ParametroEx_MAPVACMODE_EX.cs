/*
 * Guards switching the MAPVACMODE parameter on. SetValore passes false straight to the base, but
 * passes true only after CanGo approves it. CanGo rejects the change while map control or
 * adaptivity is active and shows an alert with the reason. It may also erase the AdaptOBDRis map
 * after the user confirms. When the change is rejected, a background thread waits 300 ms and then
 * raises the change event of the MAPVACMODE message parameter, while the stored value stays
 * unchanged.
 */
using Seltefen.Common;
using Seltefen.Priv;
using System;
using System.Threading;

namespace Seltefen
{
    /// <summary>
    /// Parametro Map Volume &amp; Acq
    /// </summary>
    public class ParametroEx_MAPVACMODE_EX : ParametroEx
    {
        /// <summary>
        /// Alert text built by CanGo; it is reset at the start of each call.
        /// </summary>
        private string msg = string.Empty;

        /// <summary>
        /// istanza nuovo parametro MAPVACMODE
        /// </summary>
        public ParametroEx_MAPVACMODE_EX()
        {
            this.ParaNameList.Add(ParametersNameList.MAPVACMODE.ToString());
            Init();
        }

        /// <summary>
        /// Determina il consenso per eccitare Aggiorna Mappa Accoppiato
        /// </summary>
        /// <returns>vero o falso</returns>
        public bool CanGo()
        {
            bool tmpCanValueChanged = true;
            msg = string.Empty;

            //agg map cntr on
            if (Dispaccio.Instance.ViewModelOneInstance.ABILMAPCNTR.Exist && Dispaccio.Instance.ViewModelOneInstance.ABILMAPCNTR.ValueBool)
            {
                tmpCanValueChanged = false;
                // Each later check runs only while the change is still allowed, so msg ends up
                // holding at most one reason.
                msg = Dispaccio.Instance.GetTranslation("txt_574") + Environment.NewLine;
            }
            //adaptivity on
            if (tmpCanValueChanged)
            {
                // An adaptivity status value of 2 blocks the change.
                if ((SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYOBDSTAUS_EX.Value) == 2))
                {
                    tmpCanValueChanged = false;
                    msg = Dispaccio.Instance.GetTranslation("txt_512") + Environment.NewLine;
                }
            }

            // SE SULLA RIS CI SONO DELLE MAPPE, E' IMPORTANTE SPEGNERLE, SENNO LE PARCIALIZZAZIONI 
            // 3D PERSONALISATION RISULTANO SEMPRE MOLTO ESTESE
            if (tmpCanValueChanged && !Dispaccio.Instance.ViewModelOneInstance.AdaptOBDRis.IsEmptyOrZero && Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_537"), 1))
            {
                // Erasing the map does not block the change. If the user declines the
                // confirmation, the map is kept and the last check still decides.
                Dispaccio.Instance.ViewModelOneInstance.AdaptOBDRis.EraseMap();
            }

            // Any nonzero adaptivity map type blocks the change.
            if (tmpCanValueChanged && (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYMAPTYPE_EX.Value) != 0))
            {
                msg += Dispaccio.Instance.GetTranslation("txt_513");
                tmpCanValueChanged = false;
            }

            if (!tmpCanValueChanged)
            {
                Dispaccio.Instance.CommonUseIntance.AlertMSGShow(msg, true);
            }

            return tmpCanValueChanged;
        }

        /// <summary>
        /// Ritresitui
        /// </summary>
        /// <param name="Key">valore</param>
        public override void SetValore(object Key)
        {
            if (SELTEFENConvert.ToBoolean(Key))
            {
                if (CanGo())
                {
                    base.SetValore(Key);
                }
                else
                {
                    // base.SetValore is skipped here, so the value stays as it was before.
                    Thread resetVal = new Thread(new ThreadStart(ResetValue));
                    resetVal.SetApartmentState(ApartmentState.STA);
                    resetVal.IsBackground = true;
                    resetVal.Start();
                }
            }
            else
            {
                base.SetValore(Key);
            }
        }

        private void ResetValue()
        {
            Thread.Sleep(300);
            Dispaccio.Instance.GetMessageParameter(ParametersNameList.MAPVACMODE.ToString()).DoChangeEvent(true);
        }
    }
}
