/*
 * Controls whether an OBD error entry is visible. It is shown when the firmware's hardware reports
 * OBD and at least one of ABILERASESELECTERROR_MASK or ABILOBDRETBENZ_MASK is set.
 */
using System;
using Seltefen.Priv;
using Seltefen.Common;
namespace Seltefen
{
    public class ParametroEx_OBDERRICON_EX : ParametroEx
    {
        public ParametroEx_OBDERRICON_EX()
        {
            this.ParaNameList.Add(ParametersNameList.ABILERASESELECTERROR_MASK.ToString());
            this.ParaNameList.Add(ParametersNameList.ABILOBDRETBENZ_MASK.ToString());
            Init();
        }
        public override Boolean Visible
        {
            get
            {
                // The null-conditional makes a missing Hardware object count as no OBD, so the
                // entry stays hidden.
                if (Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse.Hardware?.OBD == true
                    && (Dispaccio.Instance.ViewModelOneInstance.ABILERASESELECTERROR_MASK.ValueBool
                    || Dispaccio.Instance.ViewModelOneInstance.ABILOBDRETBENZ_MASK.ValueBool))
                {
                    return true;
                }
                return false;
            }
        }
    }
}
