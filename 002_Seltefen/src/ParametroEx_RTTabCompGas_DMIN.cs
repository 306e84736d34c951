/*
 * Keeps D_Min in ApplicationStatus, and a stored 0 is replaced by 100 when read.
 */
using Seltefen.Common;
using Seltefen.Priv;

namespace Seltefen
{
    public class ParametroEx_RTTabCompGas_DMIN : ParametroEx
    {
        public ParametroEx_RTTabCompGas_DMIN()
        {
            Description = "D_Min";

            // Shall be at the end
            Init();
        }

        public override object Value
        {
            get
            {
                // Because 0 means unset, D_Min can never be read back as 0.
                if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TabCompGas_D_Min == 0)
                {
                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TabCompGas_D_Min = 100; // Default
                }
                return Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TabCompGas_D_Min;
            }
            set
            {
                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TabCompGas_D_Min = SELTEFENConvert.ToInt32(value);
            }
        }
    }
}
