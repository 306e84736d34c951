/*
 * Keeps the D_Max value of the gas compensation table in ApplicationStatus, with a default that
 * depends on TIPO_CARB_MASK.
 */
using Seltefen.Priv;

namespace Seltefen
{
    public class ParametroEx_RTTabCompGas_DMAX : ParametroEx
    {
        public ParametroEx_RTTabCompGas_DMAX()
        {
            Description = "D_Max";
            Init();
        }

        public override object Value
        {
            get
            {
                var appStatus = Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus;
                // 0 means unset. The default is 600 when TIPO_CARB_MASK is 0 and 500 otherwise,
                // and it is stored so that later reads return it.
                if (appStatus.TabCompGas_D_Max == 0)
                {
                    if (Common.SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.TIPO_CARB_MASK.Value) == 0)
                    {
                        appStatus.TabCompGas_D_Max = 600;
                    }
                    else
                    {
                        appStatus.TabCompGas_D_Max = 500;
                    }
                }

                return appStatus.TabCompGas_D_Max;
            }

            set
            {
                // Writing 0 here brings the default back on the next read.
                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TabCompGas_D_Max = Common.SELTEFENConvert.ToInt32(value);
            }
        }
    }
}
