/*
 * Shows a signed average as text with one decimal. The constructor picks the source parameter:
 * EXP_MEMO_DIFF_MAP when it exists, otherwise OBD_PID02_VAL_C. Calculate reads ParaNameList[0] and
 * shows "---" unless both the acquisition mask and the map-mode mask are on.
 */
using Seltefen;
using Seltefen.Priv;
using Seltefen.Common;

namespace Seltefen
{
    /// <summary>
    /// Custom
    /// </summary>
    public class ParametroEx_ADATMEDIAISTO : ParametroEx
    {
        /// <summary>
        /// Custom
        /// </summary>
        public ParametroEx_ADATMEDIAISTO() : base()
        {
            if (Dispaccio.Instance.ViewModelOneInstance.EXP_MEMO_DIFF_MAP.Exist)
            {
                ParaNameList.Add(ParametersNameList.EXP_MEMO_DIFF_MAP.ToString());
            }
            else
            {
                ParaNameList.Add(ParametersNameList.OBD_PID02_VAL_C.ToString());
            }
            ParaNameList.Add(ParametersNameList.ABILACQ_MAP_MASK.ToString());
            ParaNameList.Add(ParametersNameList.MAP_MODE_MASK.ToString());
            Init();

        }

        /// <summary>
        /// Calculate the Value
        /// </summary>
        protected override void Calculate()
        {
            if (Dispaccio.Instance.ViewModelOneInstance.ABILACQ_MAP_MASK.ValueBool && Dispaccio.Instance.ViewModelOneInstance.MAP_MODE_MASK.ValueBool)
            {
                decimal ValueDecimal = Common.SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(ParaNameList[0]).Value);
                // Raw values from 128 to 255 are read as signed bytes, so 200 becomes -56.
                if (ValueDecimal >= 128)
                {
                    ValueDecimal = (256 - ValueDecimal) * -1;
                }
                // Only a raw 127 reaches this test with 127, and it shows "---" instead of a
                // number.
                if (ValueDecimal == 127)
                {
                    ValueInternal = "---";
                    return;
                }
                // Each step is 0.128: -56 gives -7.168, shown as -7.2.
                ValueDecimal *= 0.128m;
                ValueInternal = ValueDecimal.ToString("0.0");
            }
            else
            {
                ValueInternal = "---";
            }

        }
    }
}
