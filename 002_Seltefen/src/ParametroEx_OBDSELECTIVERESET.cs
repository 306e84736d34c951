/*
 * Exposes the selective-reset toggle, whose state and availability come from the
 * OBDRESETERRORIMODE code rather than a stored value. Value is true for codes 5 to 9, which are
 * exactly the statuses with the selective mask bit set. Enabled also accepts 10, 11 and 12, the
 * codes for statuses 11, 27 and 3. SetValore writes ABILERASESELECTERROR_MASK and may also add
 * OBD_PID07_ABIL before a single Plist.Execute.
 */
using Seltefen.Common;
using Seltefen.Priv;
using System.Collections;
namespace Seltefen
{
    public class ParametroEx_OBDSELECTIVERESET : ParametroEx
    {
        #region Constructors
        public ParametroEx_OBDSELECTIVERESET()
        {
            // Copies the name list of OBDRESETERRORIMODE, which must already exist on the view
            // model when this runs.
            ParaNameList.AddRange(Dispaccio.Instance.ViewModelOneInstance.OBDRESETERRORIMODE.ParaNameList);
            Description = "txt_359";
            Init();
        }
        #endregion Constructors

        public override bool Enabled
        {
            get
            {
                int valReset = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBDRESETERRORIMODE.Value);
                return (valReset == 5 || valReset == 6 || valReset == 7 || valReset == 8 || valReset == 9 || valReset == 10 || valReset == 11 || valReset == 12);

            }
        }

        public override object Value
        {
            get
            {
                int valReset = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBDRESETERRORIMODE.Value);
                return (valReset == 5 || valReset == 6 || valReset == 7 || valReset == 8 || valReset == 9);
            }
        }

        public override void SetValore(object Key)
        {
            Dispaccio.Instance.Plist.Add(ParametersNameList.ABILERASESELECTERROR_MASK.ToString(), Key);
            Common.Shared sh = new Common.Shared();

            BitArray item0 = new BitArray(new byte[] { (byte)Dispaccio.Instance.ViewModelOneInstance.OBD_PID00_A.Value });
            bool pid01sup = item0[7];
            bool pid31sup = (sh.OBDPIDIndex(1) != -1);
            // OBD_PID07_ABIL is set to 1 only when bit 7 of OBD_PID00_A is set and OBDPIDIndex(1)
            // finds no slot.
            if (pid01sup && !pid31sup)
            {
                // illuminare la spia
                Dispaccio.Instance.Plist.Add(ParametersNameList.OBD_PID07_ABIL.ToString(), 1);
            }

            // Execute runs once after all Add calls, so the mask and the optional OBD_PID07_ABIL
            // are handled together.
            Dispaccio.Instance.Plist.Execute();
        }

        public override bool Visible
        {
            get
            {
                return Dispaccio.Instance.ViewModelOneInstance.ABILERASESELECTERROR_MASK.Exist;
            }
        }
    }
}
