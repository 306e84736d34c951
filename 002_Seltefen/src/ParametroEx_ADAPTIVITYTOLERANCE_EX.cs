/*
 * Presents the MIN_DIFF_CORR parameter as a tolerance choice list and shares its Options
 * dictionary. The raw MIN_DIFF_CORR value is one higher than the SortOrder of its
 * ParameterValuesList entry. Calculate converts the raw value into the entry's display value, and
 * SetValore converts a chosen display value back into the raw value.
 */
using Seltefen;
using Seltefen.Priv;
using System.Linq;
using Seltefen.Common;

namespace Seltefen
{
    /// <summary>
    /// Custom
    /// </summary>
    public class ParametroEx_ADAPTIVITYTOLERANCE_EX : ParametroEx
    {
        /// <summary>
        /// Custom
        /// </summary>
        public ParametroEx_ADAPTIVITYTOLERANCE_EX() : base()
        {
            ParaNameList.Add(ParametersNameList.MIN_DIFF_CORR.ToString());
            Init();
            SetOptions();
        }

        /// <summary>
        /// Set the Opzion
        /// </summary>
        public override void SetOptions()
        {
            if (Dispaccio.Instance.ViewModelOneInstance != null)
            {
                // MIN_DIFF_CORR builds its options from this parameter's current Value; the
                // resulting dictionary is then used here directly.
                Dispaccio.Instance.ViewModelOneInstance.MIN_DIFF_CORR.SetOptions(Value);
                Options = Dispaccio.Instance.ViewModelOneInstance.MIN_DIFF_CORR.Options;
            }
        }

        /// <summary>
        /// Calculate the Value
        /// </summary>
        protected override void Calculate()
        {
            int val = Common.SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.MIN_DIFF_CORR.Value);
            // The lookup subtracts 1, so a raw value of 3 matches the entry with SortOrder 2; a
            // raw 0 looks for SortOrder -1.
            Models.ParameterValue t = Dispaccio.Instance.ParameterValuesList.FirstOrDefault(x => x.ParameterName == ParametersNameList.MIN_DIFF_CORR.ToString() && x.SortOrder == val - 1);
            if (t != null)
            {
                ValueInternal = t.Value;
            }
            else
            {
                // No matching entry leaves a null value.
                ValueInternal = null;
            }
        }

        /// <summary>
        /// Update the value
        /// </summary>
        /// <param name="Key"></param>
        public override void SetValore(object Key)
        {
            // The key is compared as a string with the entry's Value, and the matching SortOrder
            // plus 1 is written back, reversing Calculate.
            Models.ParameterValue t = Dispaccio.Instance.ParameterValuesList.FirstOrDefault(x => x.ParameterName == ParametersNameList.MIN_DIFF_CORR.ToString() && x.Value == Key.ToString());
            Dispaccio.Instance.ViewModelOneInstance.MIN_DIFF_CORR.UpdateValue(t.SortOrder + 1);
        }
    }
}
