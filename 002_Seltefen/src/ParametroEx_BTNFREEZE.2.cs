/*
 * Gives this parameter its own enable rule on top of the ParametroEx base, and registers ERRP_MASK
 * as the parameter it follows.
 */
using Seltefen.Priv;
using Seltefen.Common;

namespace Seltefen
{
    public class ParametroEx_BTNFREEZE : ParametroEx
    {
        public ParametroEx_BTNFREEZE()
        {
            ParaNameList.Add(ParametersNameList.ERRP_MASK.ToString());
            Description = "txt_138";
            Init();
        }

        public override bool Enabled
        {
            get
            {
                // True when ERRP_MASK reads true, or whatever its value when the user level cast
                // to int is 100 or more.
                return Dispaccio.Instance.ViewModelOneInstance.ERRP_MASK.ValueBool || (int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= 100;
            }
        }
    }


}
