/*
 * Keeps K_Fact of the gas compensation table in ApplicationStatus.TabCompGas_KFact rather than in
 * the parameter itself.
 */
using Seltefen.Priv;

namespace Seltefen
{
    public class ParametroEx_RTTabCompGas_KFACT : ParametroEx
    {
        public ParametroEx_RTTabCompGas_KFACT()
        {
            Description = "K_Fact";
            Init();
        }

        public override object Value
        {
            get
            {
                var appStatus = Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus;
                // An unset value of 0 is replaced with 100 on first read and stored. Writing 0
                // through the setter brings that default back.
                if (appStatus.TabCompGas_KFact == 0)
                {
                    appStatus.TabCompGas_KFact = 100;
                }

                return appStatus.TabCompGas_KFact;
            }

            set
            {
                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TabCompGas_KFact = Common.SELTEFENConvert.ToInt32(value);
            }
        }
    }
}
