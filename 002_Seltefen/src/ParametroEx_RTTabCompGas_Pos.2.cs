/*
 * Keeps the POS value of the gas compensation table in ApplicationStatus, with a default that
 * depends on TIPO_CARB_MASK.
 */
using Seltefen.Priv;

namespace Seltefen
{
    public class ParametroEx_RTTabCompGas_Pos : ParametroEx
    {
        public ParametroEx_RTTabCompGas_Pos()
        {
            Description = "POS";
            Init();
        }

        public override object Value
        {
            get
            {
                var appStatus = Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus;
                // 0 means unset. The default is 11 when TIPO_CARB_MASK is 0 and 10 otherwise, and
                // it is stored so that later reads return it.
                if (appStatus.TabCompGas_Pos == 0)
                {
                    if (Common.SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.TIPO_CARB_MASK.Value) == 0)
                    {
                        appStatus.TabCompGas_Pos = 11;
                    }
                    else
                    {
                        appStatus.TabCompGas_Pos = 10;
                    }
                }

                return appStatus.TabCompGas_Pos;
            }

            set
            {
                // Writing 0 here brings the default back on the next read.
                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TabCompGas_Pos = Common.SELTEFENConvert.ToInt32(value);
            }
        }
    }
}
