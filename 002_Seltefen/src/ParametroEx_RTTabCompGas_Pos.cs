/*
 * Keeps the table position in ApplicationStatus and fills in a default from the fuel type when the
 * stored value is 0.
 */
using Seltefen.Common;
using Seltefen.Priv;

namespace Seltefen
{
    public class ParametroEx_RTTabCompGas_Pos : ParametroEx
    {
        public ParametroEx_RTTabCompGas_Pos()
        {
            Description = "POS";

            // Shall be at the end
            Init();
        }

        public override object Value
        {
            get
            {
                if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TabCompGas_Pos == 0)
                {
                    // The default is 11 when TIPO_CARB_MASK is 0 and 10 otherwise; it is written
                    // back so that later reads reuse it.
                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TabCompGas_Pos = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.TIPO_CARB_MASK.Value) == 0 ? 11 : 10; // Default
                }
                return Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TabCompGas_Pos;
            }
            set
            {
                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TabCompGas_Pos = SELTEFENConvert.ToInt32(value);
            }
        }
    }
}
