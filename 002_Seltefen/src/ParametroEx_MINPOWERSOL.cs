/*
 * Edits MINPOWER_SOL and, in the same call, sets MINPOWER_SOH to the new value plus 4. That
 * satisfies the at-least-4 gap that the MINPOWER_SOH editor requires.
 */
using Seltefen.Common;

namespace Seltefen
{
    public class ParametroEx_MINPOWERSOL : ParametroEx
    {
        public ParametroEx_MINPOWERSOL()
        {
            ParaNameList.Add(ParametersNameList.MINPOWER_SOL.ToString());
            Priv.Dispaccio.Instance.ViewModelOneInstance.MinPwr_EX.ParaNameList.ForEach(x => ParaNameList.Add(x));
            Init();
            SetOptions();
        }

        public override void SetValore(object Key)
        {
            if (ParaNameList.Count > 0)
            {
                // Choosing 20 writes SOL 20 and SOH 24. The current SOH is not checked first.
                Priv.Dispaccio.Instance.ViewModelOneInstance.MINPOWER_SOL.UpdateValue(Key);
                Priv.Dispaccio.Instance.ViewModelOneInstance.MINPOWER_SOH.UpdateValue(Key.ToInt32() + 4);
            }
        }

        public override bool Visible
        {
            get
            {
                // Unlike MINPOWER_SOH, any level that can see this control sees it whenever
                // MinPwr_EX is non-zero.
                return Priv.Dispaccio.Instance.ViewModelOneInstance.MinPwr_EX.Value.ToInt32() != 0 || Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnumUserLevel.SuperExpert;
            }
        }
    }
}
