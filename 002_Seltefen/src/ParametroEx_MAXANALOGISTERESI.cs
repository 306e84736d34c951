/*
 * Hysteresis parameter kept strictly below the threshold parameter MAXANALOGSOGLIA. It takes its
 * own name plus MaxPwr_EX's names, then calls Init and SetOptions in that order.
 */
using Seltefen.Common;
namespace Seltefen
{
    public class ParametroEx_MAXANALOGISTERESI : ParametroEx
    {
        public ParametroEx_MAXANALOGISTERESI()
        {
            ParaNameList.Add(ParametersNameList.MAXANALOGISTERESI.ToString());
            Priv.Dispaccio.Instance.ViewModelOneInstance.MaxPwr_EX.ParaNameList.ForEach(x => ParaNameList.Add(x));

            Init();            

            SetOptions();
        }
        /// <summary>
        /// Clamps to the range 0 to soglia - 1. With soglia 10, an input of 12 becomes 9 and -3
        /// becomes 0. With soglia 0 the result is 0.
        /// </summary>
        public override void SetValore(object Key)
        {
            int newValue = Common.SELTEFENConvert.ToInt32(Key);
            int analogSoglia = Common.SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.MAXANALOGSOGLIA.Value);

            if (newValue >= analogSoglia)
            {
                newValue = analogSoglia - 1;
            }

            if (newValue < 0)
            {
                newValue = 0;
            }

            Priv.Dispaccio.Instance.ViewModelOneInstance.MAXANALOGISTERESI.UpdateValue(newValue);
        }
        public override bool Visible
        {
            get
            {
                // Visible when the power setting is MAX3000, or the user level is INSTALLER30 or
                // above.
                return Common.SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.MaxPwr_EX.Value) == (int)enumMaxPWR.MAX3000 ||
                     !(Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel < EnumUserLevel.INSTALLER30);
            }
        }
    }
}
