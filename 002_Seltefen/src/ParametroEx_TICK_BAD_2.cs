/*
 * Tick-count parameter with a double view and a button state. CheckEnabledUserLevelDB gets
 * STANDARD before Init.
 */
using Seltefen.Common;
namespace Seltefen
{
    public class ParametroEx_TICK_BAD_2 : ParametroEx
    {
        public ParametroEx_TICK_BAD_2()
        {
            ParaNameList.Add(ParametersNameList.TICK_BAD_2.ToString());

            CheckEnabledUserLevelDB("TICK_BAD_2_EX", EnumUserLevel.STANDARD);

            Init();
        }

        public override double ValueDouble
        {
            get => Common.SELTEFENConvert.ToDouble(Value);
            // Writes go through SetValore.
            set => SetValore(value);
        }

        /// <summary>
        /// Enabled unless the value is exactly 1 or the user level is below EnabledUserLevel.
        /// </summary>
        public bool BtnEnabled
        {
            get => 
                (ValueDouble != 1) &&
                !(Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel < EnabledUserLevel);
        }

    }
}
