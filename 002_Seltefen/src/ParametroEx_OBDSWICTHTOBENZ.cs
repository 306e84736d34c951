/*
 * Exposes the OBDSWICTHTOBENZ toggle, whose state comes from the OBDRESETERRORIMODE code. Value is
 * true for codes 3, 4, 7, 8, 10 and 11, which are exactly the statuses with the
 * ABILOBDRETBENZ_MASK bit set. Enabled also accepts 9 and 12, the codes for statuses 7 and 3.
 * Turning it on can also reset the ERRORESELETTIVO_12 to ERRORESELETTIVO_24 parameters, and all
 * writes are added to Plist before one Execute.
 */
using Seltefen.Common;
using Seltefen.Priv;
using System.Collections;
namespace Seltefen
{
    public class ParametroEx_OBDSWICTHTOBENZ : ParametroEx
    {
        #region Constructors
        public ParametroEx_OBDSWICTHTOBENZ()
        {
            ParaNameList.AddRange(Dispaccio.Instance.ViewModelOneInstance.OBDRESETERRORIMODE.ParaNameList);
            Description = "txt_360";
            Init();
        }
        #endregion Constructors

        public override bool Enabled
        {
            get
            {
                int valReset = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBDRESETERRORIMODE.Value);
                return (valReset == 3 || valReset == 4 || valReset == 7 || valReset == 8 || valReset == 9 || valReset == 10 || valReset == 11 || valReset == 12);

            }
        }

        public override object Value
        {
            get
            {
                int valReset = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBDRESETERRORIMODE.Value);
                return (valReset == 3 || valReset == 4 || valReset == 7 || valReset == 8 || valReset == 10|| valReset == 11);
            }
        }

        public override bool Visible
        {
            get
            {
                return Dispaccio.Instance.ViewModelOneInstance.ABILOBDRETBENZ_MASK.Exist;
            }
        }

        public override void SetValore(object Key)
        {
            Dispaccio.Instance.Plist.Add(ParametersNameList.ABILOBDRETBENZ_MASK.ToString(), Key);
            // Only when switching on, and only if all thirteen parameters from ERRORESELETTIVO_12
            // to ERRORESELETTIVO_24 read 0, is each one set to UseValueFromDefaultFile; a single
            // non-zero value leaves them all untouched.
            if (SELTEFENConvert.ToBoolean(Key))
            {
                bool enaErrorsParametersWrite = false;
                // The scan stops at the first non-zero entry; for example, ERRORESELETTIVO_15 = 2
                // ends it with no default writes.
                for (int i = 12; i <= 24; i++)
                {
                    if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("ERRORESELETTIVO_" + i.ToString("00")).Value) != 0)
                    {
                        enaErrorsParametersWrite = true;
                        break;
                    }
                }
                if (!enaErrorsParametersWrite)
                {
                    for (int i = 12; i <= 24; i++)
                    {
                        Dispaccio.Instance.Plist.Add("ERRORESELETTIVO_" + i.ToString("00"), EnumConstByte.UseValueFromDefaultFile);

                    }
                }
            }
            Common.Shared sh = new Common.Shared();

            BitArray item0 = new BitArray(new byte[] { (byte)Dispaccio.Instance.ViewModelOneInstance.OBD_PID00_A.Value });
            bool pid01sup = item0[7];
            bool pid31sup = (sh.OBDPIDIndex(1) != -1);
            // This also runs when switching off: bit 7 of OBD_PID00_A set with no slot from
            // OBDPIDIndex(1) adds OBD_PID07_ABIL = 1.
            if (pid01sup && !pid31sup)
            {
                // illuminare la spia
                Dispaccio.Instance.Plist.Add(ParametersNameList.OBD_PID07_ABIL.ToString(), 1);
            }

            // Execute runs once, after the mask, any default entries and OBD_PID07_ABIL have been
            // added.
            Dispaccio.Instance.Plist.Execute();
        }
    }
}
