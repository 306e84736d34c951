/*
 * Handles the key-on toggle with the same rule as the key-off one: below Internal level it is
 * disabled while OBDSWICTHTOBENZ, OBDSELECTIVERESET or ABILERASEKEYOFF_MASK is on, unless it is on
 * itself.
 */
using Seltefen.Common;
using Seltefen.Priv;
namespace Seltefen
{
    public class ParametroEx_OBDSPIAKEYON : ParametroEx
    {
        #region Constructors
        public ParametroEx_OBDSPIAKEYON()
        {
            ParaNameList.Add(ParametersNameList.ABILERASEKEYON_MASK.ToString());
            Init();
        }
        #endregion Constructors

        public override bool Enabled
        {
            get
            {
                bool result = true;
                // A toggle that is already on stays enabled, so it can still be turned off.
                if (!ValueBool)
                {
                    if (Dispaccio.Instance.ViewModelOneInstance.OBDSWICTHTOBENZ.ValueBool ||
                        Dispaccio.Instance.ViewModelOneInstance.OBDSELECTIVERESET.ValueBool ||
                        Dispaccio.Instance.ViewModelOneInstance.ABILERASEKEYOFF_MASK.ValueBool)
                        result = false;
                }
                return result || (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnumUserLevel.Internal);
            }
        }


    }
}
