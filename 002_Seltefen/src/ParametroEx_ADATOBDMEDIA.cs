/*
 * Shows a signed adaptive average value. It uses the EXP_MEMO_MAP_IN1 parameter when that exists,
 * and otherwise the VAL_C parameter of the PID slot that Shared.OBDPIDIndex returns for 6.
 * Calculate subscribes to the chosen source, turns its byte into a signed number and stores it as
 * text. It stores "---" when OBD_MASK is off, OBD_NUM_ECU is not above zero or no source is found.
 */
using System;
using Seltefen.Common;
using Seltefen.Priv;
namespace Seltefen
{
    public class ParametroEx_ADATOBDMEDIA : ParametroEx
    {
        private Int32 indexPID = -1;

        private Shared sh = new Shared();

        public ParametroEx_ADATOBDMEDIA()
        {
            indexPID = this.sh.OBDPIDIndex(6);

            // The constructor makes the same source choice as Calculate and registers only one of
            // the two names.
            if (Dispaccio.Instance.ViewModelOneInstance.EXP_MEMO_MAP_IN1.Exist)
            {
                this.ParaNameList.Add("EXP_MEMO_MAP_IN1");
            }
            else
            if (indexPID != -1)
            {
                this.ParaNameList.Add("OBD_PID" + this.indexPID.ToString("00") + "_VAL_C");
            }

            ParaNameList.Add(ParametersNameList.OBD_MASK.ToString());
            ParaNameList.Add(ParametersNameList.OBD_NUM_ECU.ToString());
            Init();
        }

        protected override void Calculate()
        {
            if (Dispaccio.Instance.ViewModelOneInstance.OBD_MASK.ValueBool && SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBD_NUM_ECU.Value) > 0)
            {
                // The slot index is recomputed on each calculation rather than kept from
                // construction.
                indexPID = this.sh.OBDPIDIndex(6);

                Parametro pid = null;
                if (Dispaccio.Instance.ViewModelOneInstance.EXP_MEMO_MAP_IN1.Exist)
                {
                    Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("EXP_MEMO_MAP_IN1").Subscribe(this);
                    pid = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("EXP_MEMO_MAP_IN1");
                }
                else
                {
                    if (indexPID > -1)
                    {
                        Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("OBD_PID" + this.indexPID.ToString("00") + "_VAL_C").Subscribe(this);
                    }
                    pid = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("OBD_PID" + this.indexPID.ToString("00") + "_VAL_C");
                }

                if (pid != null)
                {
                    decimal sum = SELTEFENConvert.ToInt32(pid.Value);
                    // A byte above 127 is read as a negative two's-complement number: 250 becomes
                    // (256-250)*-1 = -6, while 127 stays 127.
                    if (sum >= 128)
                    {
                        sum = (256 - sum) * -1;
                    }
                    this.ValueInternal = sum.ToString();
                }
                else
                {
                    this.ValueInternal = "---";
                }
            }
            else
            {
                this.ValueInternal = "---";
            }
        }
    }
}
