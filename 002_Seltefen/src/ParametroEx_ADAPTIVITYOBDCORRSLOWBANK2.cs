/*
 * Shows a bank-two correction figure as a percentage deviation from 128. The figure comes from the
 * VAL_A parameter of the PID slot that Shared.OBDPIDIndex returns for 9, where -1 means no slot.
 * The constructor registers that name only when a slot is found. Description recomputes the slot
 * and subscribes to it on each read. It returns "---" without OBD_MASK, a slot or a positive
 * OBD_NUM_ECU.
 */
using System;
using Seltefen.Priv;
using Seltefen.Common;
namespace Seltefen
{
    public class ParametroEx_ADAPTIVITYOBDCORRSLOWBANK2 : ParametroEx
    {
        private Int32 indexPid = -1;

        private Shared sh = new Shared();
        public ParametroEx_ADAPTIVITYOBDCORRSLOWBANK2()
        {
            this.ParaNameList.Add(ParametersNameList.OBD_NUM_ECU.ToString());
            this.ParaNameList.Add(ParametersNameList.OBD_MASK.ToString());
            this.indexPid = this.sh.OBDPIDIndex(9);
            if (indexPid > -1)
            {
                ParaNameList.Add("OBD_PID" + this.indexPid.ToString("00") + "_VAL_A");
            }
            this.Init();
        }

        public override string Description
        {
            get
            {
                String value = "---";
                this.indexPid = sh.OBDPIDIndex(9);
                if (indexPid > -1)
                {
                    Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("OBD_PID" + this.indexPid.ToString("00") + "_VAL_A").Subscribe(this);
                }
                if (Dispaccio.Instance.ViewModelOneInstance.OBD_MASK.ValueBool && indexPid > -1 && SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBD_NUM_ECU.Value) > 0)
                    value = Math.Round((SELTEFENConvert.ToDecimal(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("OBD_PID" + this.indexPid.ToString("00") + "_VAL_A").Value) / 128 * 100) - 100, 1).ToString();

                return value;
            }
        }
    }
}
