/*
 * Passes reads and writes straight through to PRESS_FINE_GAS, with no caching or default.
 */
using Seltefen.Common;
using Seltefen.Priv;

namespace Seltefen
{
    public class ParametroEx_RTTabCompGas_Fine : ParametroEx
    {
        public ParametroEx_RTTabCompGas_Fine()
        {
            Description = "Fine";

            // Shall be at the end
            Init();
        }

        public override object Value
        {
            get
            {
                return Dispaccio.Instance.ViewModelOneInstance.PRESS_FINE_GAS.Value;
            }
            set
            {
                Dispaccio.Instance.ViewModelOneInstance.PRESS_FINE_GAS.Value = value;
            }
        }
    }
}
