/*
 * Exposes a ParametroEx whose Enabled state requires the user level to be at least
 * EnabledUserLevel and OBD_MASK to be set. Below the Internal level, it also requires that none of
 * OBDSELECTIVERESET, OBDSWICTHTOBENZ, ABILERASEKEYOFF_MASK or ABILERASEKEYON_MASK is active. Its
 * name list combines OBD_MASK, the names of OBDRESETERRORIMODE and the two key masks.
 */
using Seltefen.Common;
using Seltefen.Priv;
namespace Seltefen
{
    public class ParametroEx_ADAPTIVITYMILBUTTON_EX :
        ParametroEx
    {
        #region Constructors
        public ParametroEx_ADAPTIVITYMILBUTTON_EX()
        {
            ParaNameList.Add(ParametersNameList.OBD_MASK.ToString());
            // Reads the name list of OBDRESETERRORIMODE from the view model, so that instance must
            // already exist when this constructor runs.
            ParaNameList.AddRange(Dispaccio.Instance.ViewModelOneInstance.OBDRESETERRORIMODE.ParaNameList);
            ParaNameList.Add(ParametersNameList.ABILERASEKEYOFF_MASK.ToString());
            ParaNameList.Add(ParametersNameList.ABILERASEKEYON_MASK.ToString());

            CheckEnabledUserLevelDB("ADAPTIVITYMILBUTTON_EX", EnumUserLevel.Standard);
            Description = "txt_327";

            Init();
        }
        #endregion Constructors

        public override bool Enabled
        {
            get
            {
                bool result = false;
                if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnabledUserLevel)
                {
                    if (Dispaccio.Instance.ViewModelOneInstance.OBD_MASK.ValueBool)
                    {
                        // Users at Internal level or above skip the exclusivity test; for example,
                        // a lower-level user with ABILERASEKEYON_MASK set gets false here even
                        // with OBD_MASK on.
                        if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnumUserLevel.Internal ||
                            !(Dispaccio.Instance.ViewModelOneInstance.OBDSELECTIVERESET.ValueBool ||
                                Dispaccio.Instance.ViewModelOneInstance.OBDSWICTHTOBENZ.ValueBool ||
                                Dispaccio.Instance.ViewModelOneInstance.ABILERASEKEYOFF_MASK.ValueBool ||
                                Dispaccio.Instance.ViewModelOneInstance.ABILERASEKEYON_MASK.ValueBool))
                            result = true;
                    }
                }
                return result;
            }
        }

    }
}
