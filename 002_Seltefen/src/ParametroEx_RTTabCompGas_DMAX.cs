/*
 * Keeps D_Max in ApplicationStatus and fills in a default the first time it is read.
 */
using Seltefen.Common;
using Seltefen.Priv;

namespace Seltefen
{
    public class ParametroEx_RTTabCompGas_DMAX : ParametroEx
    {
        public ParametroEx_RTTabCompGas_DMAX()
        {
            Description = "D_Max";
            // Shall be at the end
            Init();
        }

        public override object Value
        {
            get
            {
                if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TabCompGas_D_Max == 0)
                {
					// The default is 600 when TIPO_CARB_MASK is 0 and 500 otherwise. A stored 0 is
					// treated as unset, so setting 0 brings the default back on the next read.
					Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TabCompGas_D_Max = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.TIPO_CARB_MASK.Value) == 0 ? 600 : 500; // Default
				}
				return Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TabCompGas_D_Max;
            }
            set
            {
                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TabCompGas_D_Max = SELTEFENConvert.ToInt32(value);
            }
        }
    }
}
