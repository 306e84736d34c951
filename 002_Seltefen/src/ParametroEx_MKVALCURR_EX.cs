/*
 * Derives a scale factor from MKVALCURR by dividing the raw value by 128 and rounding to two
 * decimals. A raw 0 or 65535 counts as unset and is replaced by 11.05. Brush returns RossoAcceso
 * for those two raw values.
 */
using Seltefen.Priv;
using Seltefen.Common;

namespace Seltefen
{
    public class ParametroEx_MKVALCURR_EX : ParametroEx
    {
        public ParametroEx_MKVALCURR_EX() : base()
        {
            this.ParaNameList.Add(ParametersNameList.MKVALCURR.ToString());
            this.Description = "M Val Curr";

            this.Init();
        }
        protected override void Calculate()
        {
            double temp = Dispaccio.Instance.ViewModelOneInstance.MKVALCURR.ValueDouble;
            if (temp == 65535 || temp == 0)
                temp = 11.05;
            else
                temp = System.Math.Round((temp / 128), 2);
            this.ValueInternal = temp;
        }
        public string Brush
        {
            get
            {
                string Result = "DefaultGroupBG";
                if (Dispaccio.Instance.ViewModelOneInstance.MKVALCURR.ValueDouble == 65535 || Dispaccio.Instance.ViewModelOneInstance.MKVALCURR.ValueDouble == 0)
                    Result = "RossoAcceso";
                return Result;
            }
        }
    }
}
