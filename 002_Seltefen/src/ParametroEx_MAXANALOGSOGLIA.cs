/*
 * Threshold parameter kept strictly above the hysteresis parameter MAXANALOGISTERESI. It takes its
 * own name plus MaxPwr_EX's names, then calls Init and SetOptions.
 */
using Seltefen.Common;
namespace Seltefen
{
    public class ParametroEx_MAXANALOGSOGLIA : ParametroEx
    {
        public ParametroEx_MAXANALOGSOGLIA()
        {
            ParaNameList.Add(ParametersNameList.MAXANALOGSOGLIA.ToString());
            Priv.Dispaccio.Instance.ViewModelOneInstance.MaxPwr_EX.ParaNameList.ForEach(x => ParaNameList.Add(x));

            Init();            

            SetOptions();
        }
        /// <summary>
        /// Raises the value to isteresi + 1 when needed, then caps it at MaxValore. With isteresi
        /// 5, an input of 3 becomes 6. The cap comes last, so if isteresi is at or above MaxValore
        /// the result is MaxValore.
        /// </summary>
        public override void SetValore(object Key)
        {
            int newValue = Common.SELTEFENConvert.ToInt32(Key);
            int analogIsteresi = Common.SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.MAXANALOGISTERESI.Value);

            if (analogIsteresi >= newValue)
            {
                newValue = analogIsteresi + 1;
            }

            if (newValue > (int)enumMaxAnalogSoglia.MaxValore)
            {
                newValue = (int)enumMaxAnalogSoglia.MaxValore;
            }

            Priv.Dispaccio.Instance.ViewModelOneInstance.MAXANALOGSOGLIA.UpdateValue(newValue);
        }
        public override bool Visible
        {
            get
            {
                return Common.SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.MaxPwr_EX.Value) == (int)enumMaxPWR.MAX3000 ||
                     !(Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel < EnumUserLevel.INSTALLER30);
            }
        }
    }

}
