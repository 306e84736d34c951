/*
 * Keeps D_Min of the gas compensation table in ApplicationStatus.TabCompGas_D_Min rather than in
 * the parameter itself.
 */
using Seltefen.Priv;

namespace Seltefen
{
    public class ParametroEx_RTTabCompGas_DMIN : ParametroEx
    {
        public ParametroEx_RTTabCompGas_DMIN()
        {
            Description = "D_Min";
            Init();
        }

        public override object Value
        {
            get
            {
                var appStatus = Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus;
                // An unset value of 0 is replaced with 100 on first read and stored. Writing 0
                // through the setter brings that default back.
                if (appStatus.TabCompGas_D_Min == 0)
                {
                    appStatus.TabCompGas_D_Min = 100;
                }

                return appStatus.TabCompGas_D_Min;
            }

            set
            {
                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TabCompGas_D_Min = Common.SELTEFENConvert.ToInt32(value);
            }
        }
    }
}
