/*
 * Shows a MAXPWR_MASK flag as a 0 or 1 value. When ABILMAPCNTR is set and MAPP_CNTR_ENTER exists,
 * the value follows MAPP_CNTR_ENTER instead. The constructor calls CheckVisibleUserLevelDB with
 * the key MAXPWRMASK_EX and a default of Expert before Init, and Visible compares the user level
 * against the resulting VisibleUserLevel.
 */
using Seltefen.Common;

namespace Seltefen
{
    public class ParametroEx_MAXPWRMASK : ParametroEx
    {
        public ParametroEx_MAXPWRMASK()
        {
            ParaNameList.Add(ParametersNameList.MAXPWR_MASK.ToString());
            ParaNameList.Add(ParametersNameList.MAPP_CNTR_ENTER.ToString());
            Priv.Dispaccio.Instance.ViewModelOneInstance.MaxPwr_EX.ParaNameList.ForEach(x => ParaNameList.Add(x));
            CheckVisibleUserLevelDB("MAXPWRMASK_EX", EnumUserLevel.Expert);
            Init();
        }

        public override bool Visible
        {
            get
            {
                // Any non-zero MaxPwr_EX shows the control; otherwise only users at
                // VisibleUserLevel or above see it.
                return Priv.Dispaccio.Instance.ViewModelOneInstance.MaxPwr_EX.Value.ToInt32() != 0 || Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= VisibleUserLevel;
            }
        }

        public override double ValueDouble
        {
            get
            {
                // Mask off gives 0. Mask on, with ABILMAPCNTR on and MAPP_CNTR_ENTER present,
                // gives MAPP_CNTR_ENTER as 1 or 0. Mask on in every other case gives 1.
                if (Priv.Dispaccio.Instance.ViewModelOneInstance.MAXPWR_MASK.ValueBool)
                {
                    if (Priv.Dispaccio.Instance.ViewModelOneInstance.MAPP_CNTR_ENTER.Exist &&
                        Priv.Dispaccio.Instance.ViewModelOneInstance.ABILMAPCNTR.ValueBool)
                    {
                        if (Priv.Dispaccio.Instance.ViewModelOneInstance.MAPP_CNTR_ENTER.ValueBool)
                        {
                            return 1;
                        }

                        return 0;
                    }
                    else
                    {
                        return 1;
                    }
                }
                return 0;
            }
        }
    }
}
