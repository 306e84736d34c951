/*
 * Toggles the hybrid mask. SetValore writes the same boolean to both ABILHYBRID_MASK and
 * STARSTOP_MASK, then calls Plist.Execute(true, false), so switching hybrid also switches
 * start-stop. The control is enabled only while the user level reaches EnabledUserLevel, which the
 * constructor sets up through CheckEnabledUserLevelDB before Init().
 */
using Seltefen.Common;
using Seltefen.Priv;

namespace Seltefen
{
    public class ParametroEx_IBRIDO : ParametroEx
    {
        public ParametroEx_IBRIDO()
        {
            ParaNameList.Add(ParametersNameList.ABILHYBRID_MASK.ToString());
            CheckEnabledUserLevelDB("IBRIDO_EX", EnumUserLevel.Standard);

            Init();
        }

        protected override void Calculate()
        {
            ValueInternal = Dispaccio.Instance.ViewModelOneInstance.ABILHYBRID_MASK.Value.ToInt32();
        }
        public override void SetValore(object Key)
        {
            bool b = Key.ToBoolean();

            Dispaccio.Instance.Plist.Add(ParaNameList[0], b);

            Dispaccio.Instance.Plist.Add(ParametersNameList.STARSTOP_MASK.ToString(), b);
            Dispaccio.Instance.Plist.Execute(true, false);
        }

        public override bool Enabled
        {
            get
            {
                return (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= this.EnabledUserLevel) ? true : false;
            }
        }
    }
}
