/*
 * Builds the text for the time left before the service interval. It takes SOL_ORESERVICE hours
 * minus the gas time used (TGAS_SERVICE hours plus TIMER_GAS_MIN minutes) and writes it as
 * hours.minutes. A leading " - " is shown when no interval is set or before an overdue amount.
 */
using System;
using Seltefen.Common;

namespace Seltefen
{
    /// <summary>
    /// Stringa delle ore rimanenti all'intervallo di assistenza
    /// </summary>
    public class ParametroEx_ORERIMANENTI_EX : ParametroEx
    {
        #region Constructors and Destructor
        //-Constructors and Destructor --------------	
        public ParametroEx_ORERIMANENTI_EX()
        {
            Description = "txt_214";
            ParaNameList.Add(ParametersNameList.SOL_ORESERVICE.ToString());
            ParaNameList.Add(ParametersNameList.TGAS_SERVICE.ToString());
            ParaNameList.Add(ParametersNameList.TIMER_GAS_MIN.ToString());

            Init();
        }

        protected override void Calculate()
        {
            string result = " - ";
            int sohmins = Common.SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.SOL_ORESERVICE.Value) * 60;
            // With an interval of 0, only the plain " - " is shown.
            if (sohmins != 0)
            {
                int gmins = Common.SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.TGAS_SERVICE.Value) * 60 + Common.SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.TIMER_GAS_MIN.Value);
                gmins = sohmins - gmins;
                TimeSpan TsTGas = new TimeSpan(0, gmins, 0);
                // Example: an interval of 10 h with 12 h 15 min used gives 600 - 735 = -135
                // minutes and TotalHours -2.25, shown as " - 2.15".
                if (gmins < 0)
                {
                    // Overdue time keeps a leading " - "; Ceiling of the negative hours then Abs
                    // gives whole hours overdue.
                    result = " - " + Math.Abs(Math.Ceiling(TsTGas.TotalHours)) + "." + Math.Abs(TsTGas.Minutes).ToString("00");
                }
                else
                {
                    // Example: an interval of 100 h with 40 h 30 min used gives 6000 - 2430 = 3570
                    // minutes, shown as "59.30".
                    result = Math.Floor(TsTGas.TotalHours) + "." + TsTGas.Minutes.ToString("00");
                }
            }
            ValueInternal = result;
        }

        public override string ValueMeasure
        {
            get
            {
                return Value.ToString();
            }
        } 
        #endregion
    }
}
