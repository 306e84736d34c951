/*
 * Passes every read and write of Value straight to PRESS_FINE_GAS, so this parameter holds no
 * value of its own.
 */
using Seltefen.Priv;

namespace Seltefen
{
    public class ParametroEx_RTTabCompGas_Fine : ParametroEx
    {
        public ParametroEx_RTTabCompGas_Fine()
        {
            Description = "Fine";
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
