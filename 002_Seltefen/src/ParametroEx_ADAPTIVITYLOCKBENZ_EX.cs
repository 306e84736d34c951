/*
 * Controls the petrol lock option tied to BLOCCA_PETR_MASK. It is visible only from user level 20,
 * and under client tune it becomes editable only from user level 30.
 */
using Seltefen.Priv;
using Seltefen.Common;

namespace Seltefen
{
    public class ParametroEx_ADAPTIVITYLOCKBENZ_EX : ParametroEx
    {
        public ParametroEx_ADAPTIVITYLOCKBENZ_EX()
            : base()
        {
            ParaNameList.Add(ParametersNameList.BLOCCA_PETR_MASK.ToString());
            ParaNameList.Add(ParametersNameList.CLIENT_TUNE_MASK.ToString());

            Description = "par_171";

            Init();
        }

        public override bool Enabled
        {
            get
            {
                bool result = false;
                // With client tune on, a user below level 30 sees the option disabled. With client
                // tune off, any user who can see it can change it.
                if (Dispaccio.Instance.ViewModelOneInstance.CLIENT_TUNE_MASK.ValueBool)
                {
                    if ((int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= 30)
                        result = true;
                }
                else
                {
                    result = true;
                }
                return result;
            }
        }

        public override bool Visible
        {
            get
            {
                // Below level 20 the option is hidden whatever its enabled state.
                return ((int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= 20);
            }
        }
    }
}
