/*
 * Presents TARGET_ADAT as a choice list and shares its Options dictionary. The raw parameter value
 * is read as a signed byte and matched directly against the SortOrder of a ParameterValuesList
 * entry, without the offset the tolerance parameter uses. SetValore writes the SortOrder of the
 * chosen display value back unchanged.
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
    public class ParametroEx_TARGET_ADAT_EX : ParametroEx
    {
        /// <summary>
        /// Custom
        /// </summary>
        public ParametroEx_TARGET_ADAT_EX() : base()
        {
            ParaNameList.Add(ParametersNameList.TARGET_ADAT.ToString());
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
                // TARGET_ADAT builds its options from this parameter's current Value; that
                // dictionary is then used as this parameter's Options.
                Dispaccio.Instance.ViewModelOneInstance.TARGET_ADAT.SetOptions(Value);
                Options = Dispaccio.Instance.ViewModelOneInstance.TARGET_ADAT.Options;
            }
        }

        /// <summary>
        /// Calculate the Value
        /// </summary>
        protected override void Calculate()
        {
            // The cast to sbyte keeps only the low byte as a signed value, so a raw 250 becomes -6
            // and matches SortOrder -6.
            sbyte val = (sbyte)Common.SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.TARGET_ADAT.Value);
            Models.ParameterValue t = Dispaccio.Instance.ParameterValuesList.FirstOrDefault(x => x.ParameterName == ParametersNameList.TARGET_ADAT.ToString() && x.SortOrder == val);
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
            // The key is compared as a string with each entry's Value, and the matching SortOrder
            // is written back as it is.
            Models.ParameterValue t = Dispaccio.Instance.ParameterValuesList.FirstOrDefault(x => x.ParameterName == ParametersNameList.TARGET_ADAT.ToString() && x.Value == Key.ToString());
            Dispaccio.Instance.ViewModelOneInstance.TARGET_ADAT.UpdateValue(t.SortOrder);
        }
    }
}
