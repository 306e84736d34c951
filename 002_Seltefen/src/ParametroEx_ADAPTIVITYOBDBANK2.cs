/*
 * Enables a bank-two entry from bit 0 of OBD_PID00_A, and disables it while that value is null.
 */
using System;
using System.Collections;
using Seltefen.Models;
using Seltefen.Priv;
using Seltefen.Common;
namespace Seltefen
{
    public class ParametroEx_ADAPTIVITYOBDBANK2 : ParametroEx
    {
        public ParametroEx_ADAPTIVITYOBDBANK2()
        {
            new Common.Shared();
            this.ParaNameList.Add(ParametersNameList.OBD_NUM_ECU.ToString());
            this.ParaNameList.Add(ParametersNameList.OBD_MASK.ToString());
            ParaNameList.Add(ParametersNameList.OBD_PID00_A.ToString());
            this.Init();
        }

        public override Boolean Enabled
        {
            get
            {
                if (Dispaccio.Instance.ViewModelOneInstance.OBD_PID00_A.Value != null)
                {
                    // BitArray numbers a byte's bits from the least significant one, so a value of
                    // 0x03 enables the entry and 0x02 does not.
                    var statBankTwo = new System.Collections.BitArray(new Byte[] { (Byte)Dispaccio.Instance.ViewModelOneInstance.OBD_PID00_A.Value });
                    return statBankTwo[0];
                }
                return false;
            }
        }
    }
}
