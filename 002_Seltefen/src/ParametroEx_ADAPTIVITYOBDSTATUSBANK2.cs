/*
 * Translates a bank-two status byte into a text. The byte is the VAL_B parameter of the PID slot
 * that Shared.OBDPIDIndex returns for 3. The constructor registers that parameter when a slot
 * exists. Description looks the slot up again and subscribes to it on every read. Without
 * OBD_MASK, a slot or a positive OBD_NUM_ECU, the text stays "---".
 */
using System;
using System.Collections;
using Seltefen.Models;
using Seltefen.Priv;
using Seltefen.Common;
namespace Seltefen
{
    public class ParametroEx_ADAPTIVITYOBDSTATUSBANK2 : ParametroEx
    {
        /// <summary>
        /// Refreshed on every Description read; -1 means no slot was found.
        /// </summary>
        private Int32 indexPid = -1;

        private Common.Shared sh = new Common.Shared();
        public ParametroEx_ADAPTIVITYOBDSTATUSBANK2()
        {
            this.ParaNameList.Add(ParametersNameList.OBD_NUM_ECU.ToString());
            this.ParaNameList.Add(ParametersNameList.OBD_MASK.ToString());
            this.indexPid = this.sh.OBDPIDIndex(3);
            if (indexPid > -1)
            {
                this.ParaNameList.Add("OBD_PID" + this.indexPid.ToString("00") + "_VAL_B");
            }
            this.Init();
        }

        public override string Description
        {
            get
            {
                String status = "---";
                this.indexPid = this.sh.OBDPIDIndex(3);
                if (indexPid > -1)
                {
                    Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("OBD_PID" + this.indexPid.ToString("00") + "_VAL_B").Subscribe(this);
                }
                if (Dispaccio.Instance.ViewModelOneInstance.OBD_MASK.ValueBool && indexPid > -1 && Common.SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBD_NUM_ECU.Value) > 0)
                {
                    // Bits are indexed from the least significant end, so index 0 is the lowest
                    // bit of the byte.
                    var statusDPFPid28Bank2 = new System.Collections.BitArray(new Byte[] { (Byte)Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("OBD_PID" + this.indexPid.ToString("00") + "_VAL_B").Value });
                    // Only the lowest set bit among bits 0 to 4 decides the text. For example,
                    // 0x06 has bits 1 and 2 set and yields txt_376, because bit 1 is tested first.
                    if (statusDPFPid28Bank2[0])
                    {
                        status = Dispaccio.Instance.GetTranslation("txt_375");
                    }
                    else if (statusDPFPid28Bank2[1])
                    {
                        status = Dispaccio.Instance.GetTranslation("txt_376");
                    }
                    else if (statusDPFPid28Bank2[2])
                    {
                        status = Dispaccio.Instance.GetTranslation("txt_377");
                    }
                    else if (statusDPFPid28Bank2[3])
                    {
                        status = Dispaccio.Instance.GetTranslation("txt_378");
                    }
                    else if (statusDPFPid28Bank2[4])
                    {
                        status = Dispaccio.Instance.GetTranslation("txt_379");
                    }
                    else
                    {
                        // Reached when bits 0 to 4 are all clear, whatever the upper three bits
                        // hold.
                        status = Dispaccio.Instance.GetTranslation("txt_380");
                    }
                }
                return status;
            }
        }
    }
}
