/*
 * Same conversion as the other trim values, but for the PID entry that Shared.OBDPIDIndex(8)
 * locates. The text falls back to "---" when OBD_NUM_ECU is below 1, OBD_MASK is clear or the
 * index is -1.
 */
using Seltefen.Common;
using Seltefen.Priv;
using System;

namespace Seltefen
{
    public class ParametroEx_OBDFUELTRIMFAST2 : ParametroEx
    {
        private Shared sh = new Shared();
        private int pidIndex = -1;

        public ParametroEx_OBDFUELTRIMFAST2()
        {
            pidIndex = sh.OBDPIDIndex(8);
            
            if (pidIndex != -1)
                ParaNameList.Add("OBD_PID" + pidIndex.ToString("00") + "_VAL_A");

            ParaNameList.Add(ParametersNameList.OBD_NUM_ECU.ToString());
            ParaNameList.Add(ParametersNameList.OBD_MASK.ToString());
            Description = "txt_320";
            Init();
        }

        protected override void Calculate()
        {
            String _OBDFUELTRIMFAST = "---";
            if ((SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBD_NUM_ECU.Value) >= 1) && Dispaccio.Instance.ViewModelOneInstance.OBD_MASK.ValueBool)
            {
                // The index is resolved again here rather than reused from the constructor.
                // Subscribe and the read both use the current index, which may differ from the
                // name listed in ParaNameList.
                pidIndex = sh.OBDPIDIndex(8);

                if (pidIndex != -1)
                {
                    Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("OBD_PID" + pidIndex.ToString("00") + "_VAL_A").Subscribe(this);
                    Decimal tempDec = SELTEFENConvert.ToDecimal(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("OBD_PID" + pidIndex.ToString("00") + "_VAL_A").Value);
                    // A value of 128 is 0 percent. A=100 gives 100/128*100-100 = -21.875,
                    // formatted as "-21.9"; A=255 gives "99.2".
                    tempDec = (tempDec / new decimal(128)) * new decimal(100) - new decimal(100);
                    _OBDFUELTRIMFAST = tempDec.ToString("0.0");
                    
                }
            }
            ValueInternal = _OBDFUELTRIMFAST; 
        }
    }
}
