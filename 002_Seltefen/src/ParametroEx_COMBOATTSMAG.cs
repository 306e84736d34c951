/*
 * Shows bits 0-7 of COMP_SMAG_ACTIVE_0 as a combo selection and leaves bit 15, the flag that
 * ParametroEx_CHKCOMPACCEL toggles, unchanged. Calculate pulls out the low byte for display.
 * SetValore merges a new low byte with the existing bit 15 and writes the word back. The option
 * list comes from COMP_SMAG_ACTIVE_0 itself.
 */
using Seltefen.Common;
using Seltefen.Priv;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Seltefen
{
    public class ParametroEx_COMBOATTSMAG : ParametroEx
    {
        public ParametroEx_COMBOATTSMAG()
        {
            ParaNameList.Add(ParametersNameList.COMP_SMAG_ACTIVE_0.ToString());
            Init();
            SetOptions();
        }

        public override void SetOptions()
        {
            // Skipped while the view model is null, so Options keeps its current contents.
            // Otherwise COMP_SMAG_ACTIVE_0 is handed the current Value, and its Options are taken
            // over.
            if (Dispaccio.Instance.ViewModelOneInstance != null)
            {
                Dispaccio.Instance.ViewModelOneInstance.COMP_SMAG_ACTIVE_0.SetOptions(Value);
                Options = Dispaccio.Instance.ViewModelOneInstance.COMP_SMAG_ACTIVE_0.Options;
            }
        }

        protected override void Calculate()
        {
            // Bits 8-15 are cleared, so the combo shows only the low byte: -32763 (0x8005) becomes
            // 5.
            var valueInt = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.COMP_SMAG_ACTIVE_0.Value);
            var valueBit = new BitArray(new int[] { valueInt });
            var newBit = new BitArray(16);
            // copio gli 0-7
            for (int i = 0; i < 8; i++)
            {
                newBit[i] = valueBit[i];
            }

            byte[] byteArray = new byte[2];
            newBit.CopyTo(byteArray, 0);
            short result = BitConverter.ToInt16(byteArray, 0);

            this.ValueInternal = result;
        }

        public override void SetValore(object Key)
        {
            var valueInt = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.COMP_SMAG_ACTIVE_0.Value);
            var value = new int[] { valueInt };
            var valueBit = new BitArray(value);
            // A BitArray built from one int has 32 bits, so this reads bit 31, which is set for
            // any negative value. An Int16 with bit 15 set is negative once it is widened to int,
            // so bit 31 carries the flag.
            var status = valueBit[valueBit.Length - 1];  // Indica se era o meno compensata

            valueInt = SELTEFENConvert.ToInt32(Key);
            value[0] = valueInt;
            // Only bits 0-7 of Key are kept: Key 300 (0x12C) becomes 0x2C, which is 44.
            valueBit = new BitArray(value);

            var newBit = new BitArray(16);
            // Copio gli 0-7
            for (int i = 0; i < 8; i++)
            {
                newBit[i] = valueBit[i];
            }

            // Example: status true with Key 7 gives 0x8007, which is written as -32761.
            if (status)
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

            Dispaccio.Instance.ViewModelOneInstance.COMP_SMAG_ACTIVE_0.UpdateValue(result);
        }
    }
}
