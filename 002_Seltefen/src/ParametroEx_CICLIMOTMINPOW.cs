/*
 * Exposes CICLIMOTMINPOW with MinPwr_EX's parameter names appended to its own list. Expert users
 * see it only when MinPwr_EX is 2, and SuperExpert and above always see it.
 */
using Seltefen.Common;

namespace Seltefen
{
    public class ParametroEx_CICLIMOTMINPOW : ParametroEx
    {
        public ParametroEx_CICLIMOTMINPOW()
        {
            ParaNameList.Add(ParametersNameList.CICLIMOTMINPOW.ToString());
            Priv.Dispaccio.Instance.ViewModelOneInstance.MinPwr_EX.ParaNameList.ForEach(x => ParaNameList.Add(x));
            Init();
            SetOptions();
        }

        public override bool Visible
        {
            get
            {
                // The first branch needs exactly Expert, so at any level below SuperExpert other
                // than Expert the parameter stays hidden, even when MinPwr_EX is 2.
                return (Priv.Dispaccio.Instance.ViewModelOneInstance.MinPwr_EX.Value.ToInt32() == 2 && Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel == EnumUserLevel.Expert) || Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnumUserLevel.SuperExpert;
            }
        }
    }
}
