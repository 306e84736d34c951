/*
 * Computes a reset-mode code from 0 to 12. OBDSELECTIVERESET, OBDSWICTHTOBENZ and OBDSPIAPERM read
 * this code to decide Enabled and Value, and they copy its name list. Calculate packs two support
 * flags and three enable masks into a five-bit status and maps it through a fixed table. The code
 * is 0 only when OBD_PID00_A has no value.
 */
using System;
using System.Collections;
using Seltefen.Priv;
using Seltefen.Common;
namespace Seltefen
{
    public class ParametroEx_OBDRESETERRORIMODE : ParametroEx
    {
        #region Constructors
        public ParametroEx_OBDRESETERRORIMODE()
        {
            ParaNameList.Add(ParametersNameList.OBD_PID00_A.ToString());

            ParaNameList.Add(ParametersNameList.ABILERASESELECTERROR_MASK.ToString());
            ParaNameList.Add(ParametersNameList.ABILOBDRETBENZ_MASK.ToString());
            ParaNameList.Add(ParametersNameList.ABILERASEFULLERR_MASK.ToString());
            Init();
        }
        #endregion Constructors

        protected override void Calculate()
        {
            int result = 0;// Sconosciuto

            if (Dispaccio.Instance.ViewModelOneInstance.OBD_PID00_A.Value != null)
            {
                Common.Shared sh = new Common.Shared();

                // Bit 7 of OBD_PID00_A, its most significant bit, becomes pid01sup; pid31sup is
                // whether Shared.OBDPIDIndex(1) finds a slot.
                BitArray item0 = new BitArray(new byte[] { (byte)Dispaccio.Instance.ViewModelOneInstance.OBD_PID00_A.Value });
                bool pid01sup = item0[7];
                bool pid31sup = (sh.OBDPIDIndex(1) != -1);
                bool abileselerase = Dispaccio.Instance.ViewModelOneInstance.ABILERASESELECTERROR_MASK.ValueBool;
                bool abilebenz = Dispaccio.Instance.ViewModelOneInstance.ABILOBDRETBENZ_MASK.ValueBool;
                bool abiletotaleerase = Dispaccio.Instance.ViewModelOneInstance.ABILERASEFULLERR_MASK.ValueBool;


                // Packed so that status = pid01sup*1 + pid31sup*2 + selective*4 + benz*8 +
                // full*16; the three trailing false entries complete the byte for CopyTo.
                BitArray item1 = new BitArray(new bool[] { pid01sup, pid31sup, abileselerase, abilebenz, abiletotaleerase, false, false, false });
                byte[] val = new byte[1];
                item1.CopyTo(val, 0);
                int status = val[0];

                // Each status from 0 to 31 has a case. Only statuses 3, 7, 11 and 27, which have
                // both low bits set, get a result of their own; otherwise the low bits do not
                // change the result. For example, pid01sup with the selective mask gives 1+4 = 5
                // and result 5, and adding pid31sup gives 7 and result 9.
                switch (status)
                {
                    case 0:
                    case 1:
                    case 2: result = 1; break;
                    case 16:
                    case 17:
                    case 18:
                    case 19: result = 2; break;
                    case 8:
                    case 9:
                    case 10: result = 3; break;
                    case 24:
                    case 25:
                    case 26: result = 4; break;
                    case 4:
                    case 5:
                    case 6: result = 5; break;
                    case 20:
                    case 21:
                    case 22:
                    case 23: result = 6; break;
                    case 12:
                    case 13:
                    case 14:
                    case 15: result = 7; break;
                    case 28:
                    case 29:
                    case 30:
                    case 31: result = 8; break;
                    case 7: result = 9; break;
                    case 11: result = 10; break;
                    case 27: result = 11; break;
                    case 3: result = 12; break;
                    default: break;

                }
            }

            // The result is written once at the end, so a null OBD_PID00_A stores 0.
            ValueInternal = result;
        }


    }
}
