/*
 * Reports a bank 1 status text from the VAL_A value of the OBD PID slot given by
 * Shared.OBDPIDIndex(3). Bits 0 to 4 of that byte are tested in order, and the first set bit picks
 * the message; a sixth message is used when none of them is set. "---" is returned when OBD_MASK
 * is off, OBD_NUM_ECU is not above zero or no slot exists. Each read of Description looks up the
 * slot again and subscribes to it.
 */
using System;
using System.Collections;
using Seltefen.Common;
using Seltefen.Priv;

namespace Seltefen
{
    public class ParametroEx_ADAPTIVITYOBDSTATUSBANK1 : ParametroEx
    {
        Shared sh = new Shared();
        int indexPid03 = -1;

        #region Constructors
        public ParametroEx_ADAPTIVITYOBDSTATUSBANK1()
        {
            ParaNameList.Add(ParametersNameList.OBD_NUM_ECU.ToString());
            ParaNameList.Add(ParametersNameList.OBD_MASK.ToString());

            indexPid03 = sh.OBDPIDIndex(3);
            if (indexPid03 > (-1))
            {
                ParaNameList.Add("OBD_PID" + indexPid03.ToString("00") + "_VAL_A");
            }

            Init();
        }
        #endregion Constructors

        public override string Description
        {
            get
            {
                string strout = "---";

                indexPid03 = sh.OBDPIDIndex(3);
                if (indexPid03 > (-1))
                {
                    Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("OBD_PID" + indexPid03.ToString("00") + "_VAL_A").Subscribe(this);
                }


                if (Dispaccio.Instance.ViewModelOneInstance.OBD_MASK.ValueBool && indexPid03 > (-1)
                    && SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBD_NUM_ECU.Value) > 0)
                {
                    // BitArray numbers bits from the least significant, so item0[0] is the value 1
                    // and item0[4] is the value 16.
                    BitArray item0 = new BitArray(new byte[] { (byte)Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("OBD_PID" + indexPid03.ToString("00") + "_VAL_A").Value });
                    // Lower bits win: 6 (bits 1 and 2) gives txt_376, while 0 or 32, with bits 0
                    // to 4 clear, gives txt_380.
                    if (item0[0])
                        strout = Dispaccio.Instance.GetTranslation("txt_375");
                    else if (item0[1])
                        strout = Dispaccio.Instance.GetTranslation("txt_376");
                    else if (item0[2])
                        strout = Dispaccio.Instance.GetTranslation("txt_377");
                    else if (item0[3])
                        strout = Dispaccio.Instance.GetTranslation("txt_378");
                    else if (item0[4])
                        strout = Dispaccio.Instance.GetTranslation("txt_379");
                    else
                        strout = Dispaccio.Instance.GetTranslation("txt_380");
                }
                return strout;
            }
        }
    }
}
