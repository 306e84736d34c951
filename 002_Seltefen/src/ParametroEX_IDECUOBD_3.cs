/*
 * Shows the third OBD ECU address (OBD_ECU02_ADR) as an eight-digit hexadecimal label to users at
 * SuperExpert level or above. Visible depends on Description, so a missing, empty or zero address
 * yields no text and no entry.
 */
using System;
using System.Text;
using Seltefen.Common;
using Seltefen.Priv;

namespace Seltefen
{

    public class ParametroEX_IDECUOBD_3 : ParametroEx
    {
        public ParametroEX_IDECUOBD_3()
        {
            this.VisibleUserLevel = EnumUserLevel.SuperExpert;
            this.ParaNameList.Add(ParametersNameList.OBD_ECU02_ADR.ToString());
            Init();
        }

        public override String Description
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                // The value is converted only after both the null test and the empty-text test
                // pass.
                if (Dispaccio.Instance.ViewModelOneInstance.OBD_ECU02_ADR != null
                    && !String.IsNullOrEmpty(Dispaccio.Instance.ViewModelOneInstance.OBD_ECU02_ADR.Value.ToString()))
                {
                    var val = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBD_ECU02_ADR.Value);
                    if (val != 0)
                    {
                        // Uppercase hex padded to eight digits: 2026 gives "ID 3: 000007EA".
                        sb.Append(String.Format("ID 3: {0:X8}", val));
                    }
                }
                return sb.ToString();
            }
        }
        public override Boolean Visible
        {
            get
            {
                // Hidden when the level is too low or Description came back empty.
                return Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= this.VisibleUserLevel
                    && !String.IsNullOrEmpty(this.Description)
                    ;
            }
        }
    }
}
