/*
 * Converts raw PEAKMAXCURR with raw × MKVALCURR_EX + QKVALCURR_EX, rounds to two decimals and
 * clamps at zero. Example: raw 100, factor 11.05 and offset -50 give 1055.
 */
using System;
using Seltefen.Priv;
using Seltefen.Common;

namespace Seltefen
{
    public class ParametroEx_PEAKMAXCURR_EX : ParametroEx
    {
        public ParametroEx_PEAKMAXCURR_EX() : base()
        {
            this.ParaNameList.Add(ParametersNameList.PEAKMAXCURR.ToString());
            this.Description = "PEAKMAXCURR (mA)";

            this.Init();
        }
        protected override void Calculate()
        {
            double temp = Dispaccio.Instance.ViewModelOneInstance.PEAKMAXCURR.ValueDouble;
            temp = (temp * Dispaccio.Instance.ViewModelOneInstance.MKVALCURR_EX.ValueDouble) + Dispaccio.Instance.ViewModelOneInstance.QKVALCURR_EX.ValueDouble;
            temp = Math.Round(temp, 2);

            if (temp < 0)
                temp = 0;

            this.ValueInternal = temp;
        }
    }
}
