/*
 * Shows the MINPWR_MASK flag as 0 or 1. The control is visible when MinPwr_EX is non-zero, or at
 * the VisibleUserLevel that CheckVisibleUserLevelDB set up with the key MINPWRMASK_EX and a
 * default of Expert.
 */
using Seltefen.Common;

namespace Seltefen
{
    public class ParametroEx_MINPWRMASK : ParametroEx
    {
        public ParametroEx_MINPWRMASK()
        {
            ParaNameList.Add(ParametersNameList.MINPWR_MASK.ToString());
            Priv.Dispaccio.Instance.ViewModelOneInstance.MinPwr_EX.ParaNameList.ForEach(x => ParaNameList.Add(x));
            CheckVisibleUserLevelDB("MINPWRMASK_EX", EnumUserLevel.Expert);
            Init();
        }

        public override bool Visible
        {
            get
            {
                return Priv.Dispaccio.Instance.ViewModelOneInstance.MinPwr_EX.Value.ToInt32() != 0 || Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= VisibleUserLevel;
            }
        }

        /// <summary>
        /// This is the plain 0 or 1 of this control's own ValueBool, with no other flags mixed in.
        /// </summary>
        public override double ValueDouble
        {
            get
            {
                if (ValueBool)
                {
                    return 1;
                }
                return 0;
            }
        }
    }
}
