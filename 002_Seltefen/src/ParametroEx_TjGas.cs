/*
 * Produces a timing value from the RIS_INJ_N entries, plus a flag raised when that value is
 * positive but not above MINON_INJ_GAS. Calculate averages the active cylinders, or takes the
 * first active one when ABIL_CIL_FUEL_PORT_EX is set. It shows "---" when STATO_ALIM is 0 or the
 * VK_MASK/user-level gate is closed. ValueBool and Brush expose the flag.
 */
using Seltefen.Common;
using Seltefen.Priv;

namespace Seltefen
{
    public class ParametroEx_TjGas : ParametroEx
    {
        /// <summary>
        /// Assigned on every Calculate branch; read by ValueBool and Brush.
        /// </summary>
        private bool red;
        public ParametroEx_TjGas()
        {
            Description = "parEx_006";
            ConversionModel = "milli-intero2";

            // Order matters here. Calculate reads RIS_INJ_N{i} as ParaNameList[i + 2], so N_CIL
            // and VK_MASK must stay in the first two positions.
            ParaNameList.Add(ParametersNameList.N_CIL.ToString());
            ParaNameList.Add(ParametersNameList.VK_MASK.ToString());
            ParaNameList.Add(ParametersNameList.RIS_INJ_N0.ToString());
            ParaNameList.Add(ParametersNameList.RIS_INJ_N1.ToString());
            ParaNameList.Add(ParametersNameList.RIS_INJ_N2.ToString());
            ParaNameList.Add(ParametersNameList.RIS_INJ_N3.ToString());
            ParaNameList.Add(ParametersNameList.RIS_INJ_N4.ToString());
            ParaNameList.Add(ParametersNameList.RIS_INJ_N5.ToString());
            ParaNameList.Add(ParametersNameList.RIS_INJ_N6.ToString());
            ParaNameList.Add(ParametersNameList.RIS_INJ_N7.ToString());
            ParaNameList.Add(ParametersNameList.STATO_ALIM.ToString());

            Init();
        }

        protected override void Calculate()
        {
            if (Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool || (int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= 30)
            {
                if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.Value) != 0 && !Dispaccio.Instance.ViewModelOneInstance.ABIL_CIL_FUEL_PORT_EX.ValueBool)
                {
                    double sum = 0;
                    int denom = 0;
                    // Cylinders 0 to N_CIL-1 are scanned. The INJ_STATUS_N entries,
                    // ABIL_CIL_FUEL_PORT_EX and MINON_INJ_GAS are read by name and are not listed
                    // in ParaNameList.
                    int nCil = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.N_CIL.Value);
                    
                    for (int i = 0; i < nCil; i++)
                    {
                        if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName($"INJ_STATUS_N{i}").Value) > 0)
                        {
                            double tj = SELTEFENConvert.ToDouble(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(ParaNameList[i + 2]).Value);
                            sum = sum + tj;
                            denom = denom + 1;
                        }
                    }

                    // Four cylinders with statuses 1,1,0,1 and times 3.0, 3.2, 9.9, 3.4 give
                    // (3.0+3.2+3.4)/3 = 3.2. With no active cylinder the result stays 0 and red is
                    // false.
                    if (denom > 0)
                        sum = sum / denom;

                    red = sum > 0 && sum <= Dispaccio.Instance.ViewModelOneInstance.MINON_INJ_GAS.ValueDouble;
                    ValueInternal = sum;
                }
                else if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.Value) != 0 && Dispaccio.Instance.ViewModelOneInstance.ABIL_CIL_FUEL_PORT_EX.ValueBool)
                {
                    double value = 0;
                    int nCil = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.N_CIL.Value);
                    
                    // With ABIL_CIL_FUEL_PORT_EX set, the loop stops at the first active cylinder
                    // and shows its value alone. If no cylinder is active, the value is 0 and the
                    // flag stays false.
                    for (int i = 0; i < nCil; i++)
                    {
                        if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("INJ_STATUS_N" + i).Value) > 0)
                        {
                            value = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(ParaNameList[i + 2]).ValueDouble;
                            break;
                        }
                    }
                    red = value > 0 && value <= Dispaccio.Instance.ViewModelOneInstance.MINON_INJ_GAS.ValueDouble;
                    ValueInternal = value;
                }
                else
                {
                    // A STATO_ALIM of 0 clears the flag and shows "---".
                    red = false;
                    ValueInternal = "---";
                }
            }
            else
            {
                red = false;
                ValueInternal = "---";
            }
        }

        /// <summary>
        /// Assignments are ignored; the flag only follows Calculate.
        /// </summary>
        public override bool ValueBool
        {
            get
            {
                return red;
            }
            set
            {
            }
        }

        public string Brush
        {
            get
            {
                string bck = "DefaultCockpitBG";
                if (red) bck = "RossoAcceso";
                return bck;
            }
        }
    }
}
