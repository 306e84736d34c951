/*
 * Exposes NUM_ALIGN_LINE as progress text out of 3, along with a resource name that switches from
 * "GialloAcceso" to "VerdeAcceso" once 3 is reached.
 */
using Seltefen.Common;
using Seltefen.Priv;

namespace Seltefen
{
    /// <summary>
    /// Num Align Line
    /// </summary>
    public class ParametroEx_NUM_ALIGN_LINE : ParametroEx
    {
        /// <summary>
        /// parametro di colore
        /// </summary>
        public ParametroEx_NUM_ALIGN_LINE()
        {
            this.ParaNameList.Add(ParametersNameList.NUM_ALIGN_LINE.ToString());

            Init();
        }

        protected override void Calculate()
        {
            // Example: NUM_ALIGN_LINE 2 gives "2/3"; the denominator is fixed at 3.
            this.ValueInternal = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.NUM_ALIGN_LINE.Value).ToString("0") + "/" + 3.ToString("0");
        }

        public string Brush
        {
            get
            {
                // The value is converted with System.Convert here, while Calculate uses
                // SELTEFENConvert.
                if (System.Convert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.NUM_ALIGN_LINE.Value) >= 3)
                {
                    return "VerdeAcceso";
                }
                else
                {
                    return "GialloAcceso";
                }
            }
        }
    }
}
