/*
 * Shows a percentage derived from the VAL_A value of the OBD PID slot returned by
 * Shared.OBDPIDIndex(7), using the same formula as the bank 1 fast counterpart. It shows "---"
 * when OBD_MASK is off, no ECU is counted or no slot exists.
 */
using System;
using Seltefen.Common;
using Seltefen.Priv;

namespace Seltefen
{
    public class ParametroEx_ADAPTIVITYOBDCORRSLOWBANK1 : ParametroEx
    {
        int indexPid = -1;
        Shared sh = new Shared();
        #region Constructors
        public ParametroEx_ADAPTIVITYOBDCORRSLOWBANK1()
        {
            ParaNameList.Add(ParametersNameList.OBD_NUM_ECU.ToString());
            ParaNameList.Add(ParametersNameList.OBD_MASK.ToString());

            // Any negative index means no slot and adds no name; 9 would add OBD_PID09_VAL_A.
            indexPid = sh.OBDPIDIndex(7);
            if (indexPid > -1)
            {
                ParaNameList.Add("OBD_PID" + indexPid.ToString("00") + "_VAL_A");
            }

            Init();
        }
        #endregion Constructors

        public override string Description
        {
            get
            {
                string strout = "---";

                // The index is recomputed on every read rather than reusing the constructor's, and
                // the found parameter gets Subscribe(this) each time.
                indexPid = sh.OBDPIDIndex(7);
                if (indexPid > -1)
                {
                    Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("OBD_PID" + indexPid.ToString("00") + "_VAL_A").Subscribe(this);
                }

                if (Dispaccio.Instance.ViewModelOneInstance.OBD_MASK.ValueBool && indexPid > -1
                    && SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBD_NUM_ECU.Value) > 0)
                {
                    // For example, 96 gives 96/128*100-100 = -25, and 200 gives 56.25, rounded to
                    // one decimal as 56.2 under midpoint-to-even rounding.
                    strout = Math.Round((SELTEFENConvert.ToDecimal(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("OBD_PID" + indexPid.ToString("00") + "_VAL_A").Value) / 128 * 100) - 100, 1).ToString();
                }
                return strout;
            }
        }
    }
}
