/*
 * Shows a percentage derived from the VAL_A value of the OBD PID slot returned by
 * Shared.OBDPIDIndex(6). It shows "---" when OBD_MASK is off, OBD_NUM_ECU is not above zero or no
 * slot is found.
 */
using System;
using Seltefen.Common;
using Seltefen.Priv;

namespace Seltefen
{
    public class ParametroEx_ADAPTIVITYOBDCORRFASTBANK1 : ParametroEx
    {
        Shared sh = new Shared();
        int indexPid = -1;
        #region Constructors
        public ParametroEx_ADAPTIVITYOBDCORRFASTBANK1()
        {
            ParaNameList.Add(ParametersNameList.OBD_NUM_ECU.ToString());
            ParaNameList.Add(ParametersNameList.OBD_MASK.ToString());

            // A negative index means no slot; otherwise the index is padded to two digits, so 5
            // gives OBD_PID05_VAL_A.
            indexPid = sh.OBDPIDIndex(6);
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

                // The slot is looked up again on each read, and this instance subscribes to that
                // parameter every time Description is read.
                indexPid = sh.OBDPIDIndex(6);
                if (indexPid > -1)
                {
                    Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("OBD_PID" + indexPid.ToString("00") + "_VAL_A").Subscribe(this);
                }

                if (Dispaccio.Instance.ViewModelOneInstance.OBD_MASK.ValueBool && indexPid > -1
                    && SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBD_NUM_ECU.Value) > 0)
                {
                    // Decimal arithmetic maps 128 to 0: 160 gives 160/128*100-100 = 25, and 100
                    // gives -21.875, which rounds to -21.9.
                    strout = Math.Round((SELTEFENConvert.ToDecimal(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("OBD_PID" + indexPid.ToString("00") + "_VAL_A").Value) / 128 * 100) - 100, 1).ToString();
                }
                return strout;
            }
        }
    }
}
