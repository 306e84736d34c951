/*
 * Converts raw VALCURRKEY with raw × MKVALCURR_EX + QKVALCURR_EX, rounded to two decimals, and
 * turns negative results into 0. Example: raw 2, factor 11.05 and offset -30 give -7.9, stored as
 * 0.
 */
using System;
using Seltefen.Priv;
using Seltefen.Common;

namespace Seltefen
{
    public class ParametroEx_VALCURRKEY_EX : ParametroEx
    {
        public ParametroEx_VALCURRKEY_EX() : base()
        {
            this.ParaNameList.Add(ParametersNameList.VALCURRKEY.ToString());
            this.Description = "txt_533";

            this.Init();
        }
        protected override void Calculate()
        {
            double temp = Dispaccio.Instance.ViewModelOneInstance.VALCURRKEY.ValueDouble;
            temp = (temp * Dispaccio.Instance.ViewModelOneInstance.MKVALCURR_EX.ValueDouble) + Dispaccio.Instance.ViewModelOneInstance.QKVALCURR_EX.ValueDouble;
            temp = Math.Round(temp, 2);

            if (temp < 0)
                temp = 0;

            this.ValueInternal = temp;
        }
    }
}
