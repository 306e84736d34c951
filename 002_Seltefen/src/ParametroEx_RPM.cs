/*
 * Computes an engine speed from PERIOD_GM when VK_MASK is set or the user level is at least 30;
 * otherwise it shows "---". With FILO_RPM_MASK set, the fixed factor 15000000 is divided by
 * PERIOD_GM times FAT_RPM_X1X2. Otherwise the factor from Shared.CalculateRPMFactor is divided by
 * PERIOD_GM.
 */
using Seltefen.Common;
using Seltefen.Priv;

namespace Seltefen
{
    public class ParametroEx_RPM : ParametroEx
    {
        public ParametroEx_RPM()
        {
            Description = "par_001";

            ParaNameList.Add(Common.ParametersNameList.VK_MASK.ToString());
            ParaNameList.Add(Common.ParametersNameList.FILO_RPM_MASK.ToString());
            ParaNameList.Add(Common.ParametersNameList.FAT_RPM_X1X2.ToString());
            ParaNameList.Add(Common.ParametersNameList.PERIOD_GM.ToString());
            ParaNameList.Add(Common.ParametersNameList.N_BOB.ToString());
            ParaNameList.Add(Common.ParametersNameList.N_CIL.ToString());

            Init();
        }

        protected override void Calculate()
        {
            // A user level of 30 or more shows the value even when VK_MASK is clear.
            if (Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool || (int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= 30)
            {
                Shared myShared = new Shared();
                long lRPMFactor = 15000000L;
                long tDiv;

                // This is computed on both paths but used only when FILO_RPM_MASK is clear.
                tDiv = myShared.CalculateRPMFactor();
                int newRpm = 0;

                Parametro parFiloRpmMask = Dispaccio.Instance.ViewModelOneInstance.FILO_RPM_MASK;
                Parametro parPeriod = Dispaccio.Instance.ViewModelOneInstance.PERIOD_GM;

                if (parFiloRpmMask.ValueBool)
                {
                    Parametro parFatRpmX1X2 = Dispaccio.Instance.ViewModelOneInstance.FAT_RPM_X1X2;

                    // A PERIOD_GM or FAT_RPM_X1X2 of zero leaves the speed at zero, as in the other
                    // path. Example: 15000000 /
                    // (5000 * 1) = 3000.
                    double dDivisor = SELTEFENConvert.ToDouble(parPeriod.Value) * SELTEFENConvert.ToDouble(parFatRpmX1X2.Value);
                    if (dDivisor != 0)
                        newRpm = SELTEFENConvert.ToInt32(lRPMFactor / dDivisor);
                }
                else if (SELTEFENConvert.ToDouble(parPeriod.Value) != 0)
                {
                    newRpm = SELTEFENConvert.ToInt32(tDiv / SELTEFENConvert.ToDouble(parPeriod.Value));
                }
                ValueInternal = newRpm;
            }
            else
            {
                // The number is replaced by the text "---" while the gate above is closed.
                ValueInternal = "---";
            }
        }
    }
}
