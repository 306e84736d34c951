/*
 * Shows the SOHMULTISPARK value that ParametroEx_ABILMULTISPARK computes, converted with ToInt32.
 * It is editable only while FILO_RPM_MASK is 0 and only at Development level or above.
 */
using Seltefen.Common;
using Seltefen.Priv;

namespace Seltefen
{
    public class ParametroEx_SOHMULTISPARK : ParametroEx
    {



        public ParametroEx_SOHMULTISPARK()
            : base()
        {
            ParaNameList.Add("SOHMULTISPARK");
            ParaNameList.Add("FILO_RPM_MASK");
            Init();
        }


        protected override void Calculate()
        {
            ValueInternal = Dispaccio.Instance.ViewModelOneInstance.SOHMULTISPARK.Value.ToInt32();
        }

        public override bool Enabled
        {
            get
            {

                // Tests the fixed Development level; EnabledUserLevel is not consulted.
                if (Dispaccio.Instance.ViewModelOneInstance.FILO_RPM_MASK.Value.ToInt32() == 0 && (int)Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= (int)EnumUserLevel.Development)
                {
                    return true;
                }

                return false;
            }
        }



    }
}
