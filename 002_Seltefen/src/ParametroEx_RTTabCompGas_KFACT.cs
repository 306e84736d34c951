/*
 * Keeps K_Fact in ApplicationStatus and uses 100 in place of a stored 0 on read.
 */
using Seltefen.Common;
using Seltefen.Priv;

namespace Seltefen
{
    public class ParametroEx_RTTabCompGas_KFACT : ParametroEx
    {
        public ParametroEx_RTTabCompGas_KFACT()
        {
            Description = "K_Fact";

            // Shall be at the end
            Init();
        }

        public override object Value
        {
            get
            {
                // Assigning 0 through the setter does not keep 0; the next read turns it into 100.
                if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TabCompGas_KFact == 0)
                {
                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TabCompGas_KFact = 100; // Default
                }
                return Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TabCompGas_KFact;
            }
            set
            {
                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TabCompGas_KFact = SELTEFENConvert.ToInt32(value);
            }
        }
    }
}
