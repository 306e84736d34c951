/*
 * Exposes the ABILERASEFULLERR_MASK toggle, whose state comes from the OBDRESETERRORIMODE code.
 * Value is true for codes 2, 4, 6, 8 and 11, which are exactly the statuses with that mask bit
 * set. Enabled also accepts 12, the code for status 3, where both support flags are set and no
 * mask is on. SetValore writes the mask the same way OBDSELECTIVERESET writes its own.
 */
using Seltefen.Common;
using Seltefen.Priv;
using System.Collections;
namespace Seltefen
{
    public class ParametroEx_OBDSPIAPERM : ParametroEx
    {
        #region Constructors
        public ParametroEx_OBDSPIAPERM()
        {
            ParaNameList.Add(ParametersNameList.ABILERASEFULLERR_MASK.ToString());
            ParaNameList.AddRange(Dispaccio.Instance.ViewModelOneInstance.OBDRESETERRORIMODE.ParaNameList);
            Init();
        }
        #endregion Constructors

        public override bool Enabled
        {
            get
            {
                int valReset = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBDRESETERRORIMODE.Value);
                // Codes from other statuses, such as 1 or 5, leave the toggle disabled.
                if (valReset == 2 || valReset == 4 || valReset == 6 || valReset == 8 || valReset == 11 || valReset==12)
                {
                    return true;
                }
                else
                {
                    return false;
                }

            }
        }

        public override object Value
        {
            get
            {
                bool result = false;
                int valReset = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBDRESETERRORIMODE.Value);
                if (valReset == 2 || valReset == 4 || valReset == 6 || valReset == 8 || valReset == 11)
                    result = true;

                return result;
            }
        }

        public override void SetValore(object Key)
        {
            Dispaccio.Instance.Plist.Add(ParametersNameList.ABILERASEFULLERR_MASK.ToString(), Key);
            Common.Shared sh = new Common.Shared();

            // Bit 7 of OBD_PID00_A set with no slot from OBDPIDIndex(1) adds OBD_PID07_ABIL = 1
            // before the single Execute.
            BitArray item0 = new BitArray(new byte[] { (byte)Dispaccio.Instance.ViewModelOneInstance.OBD_PID00_A.Value });
            bool pid01sup = item0[7];
            bool pid31sup = (sh.OBDPIDIndex(1) != -1);
            if (pid01sup && !pid31sup)
            {
                // illuminare la spia
                Dispaccio.Instance.Plist.Add(ParametersNameList.OBD_PID07_ABIL.ToString(), 1);
            }

            Dispaccio.Instance.Plist.Execute();
        }
    }
}
