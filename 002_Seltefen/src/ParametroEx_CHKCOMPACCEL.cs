/*
 * Exposes bit 15 of COMP_SMAG_ACTIVE_0 as a checkbox. ValueBool reads that bit through the sign of
 * the value. SetValore rebuilds a 16-bit word that keeps bits 0-7 and sets bit 15 from the new
 * flag, then writes the word back.
 */
using Seltefen.Common;
using Seltefen.Priv;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Seltefen
{
    public class ParametroEx_CHKCOMPACCEL : ParametroEx
    {
        public ParametroEx_CHKCOMPACCEL()
        {
            Description = "txt_119";
            ParaNameList.Add(ParametersNameList.COMP_SMAG_ACTIVE_0.ToString());
            Init();
        }

        public override bool ValueBool
        {
            get
            {
                // Setting bit 15 makes the Int16 word negative, so a negative value reads as
                // checked.
                return SELTEFENConvert.ToInt32(Value) < 0;
            }
            set
            {
                SetValore(value);
            }
        }

        public override void SetValore(object Key)
        {
            // Only bits 0-7 of the current value survive, and bits 8-14 are cleared. Example: a
            // current value of 5 with Key true sets bits 0, 2 and 15, giving 0x8005, which reads
            // as -32763.
            var valueInt = SELTEFENConvert.ToInt32(Value);
            var valueBit = new BitArray(new int[] { valueInt });
            var newBit = new BitArray(16);
            // copio gli 0-7
            for (int i = 0; i < 8; i++)
            {
                newBit[i] = valueBit[i];
            }

            if (SELTEFENConvert.ToBoolean(Key))
            {
                newBit[15] = true;
            }
            else
            {
                newBit[15] = false;
            }

            byte[] byteArray = new byte[2];
            newBit.CopyTo(byteArray, 0);
            short result = BitConverter.ToInt16(byteArray, 0);

            // The word goes into COMP_SMAG_ACTIVE_0, the same word whose bits 0-7
            // ParametroEx_COMBOATTSMAG edits.
            Dispaccio.Instance.ViewModelOneInstance.COMP_SMAG_ACTIVE_0.UpdateValue(result);
        }
    }
}
