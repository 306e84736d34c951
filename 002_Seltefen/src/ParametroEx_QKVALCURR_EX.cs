/*
 * Passes raw QKVALCURR through as the offset used by the current conversions. When MKVALCURR is
 * unset (0 or 65535), a raw 65535 or -1 becomes 0. Brush repeats that test and returns RossoAcceso
 * for that case, otherwise DefaultGroupBG.
 */
using Seltefen.Priv;
using Seltefen.Common;

namespace Seltefen
{
    public class ParametroEx_QKVALCURR_EX : ParametroEx
    {
        public ParametroEx_QKVALCURR_EX() : base()
        {
            this.ParaNameList.Add(ParametersNameList.QKVALCURR.ToString());
            this.Description = "Q Val Curr";

            this.Init();
        }
        protected override void Calculate()
        {
            double temp = Dispaccio.Instance.ViewModelOneInstance.QKVALCURR.ValueDouble;
            // The offset is replaced only when the factor is unset; a raw 65535 alongside a valid
            // factor is kept as it is.
            if (Dispaccio.Instance.ViewModelOneInstance.MKVALCURR.ValueDouble == 0 || Dispaccio.Instance.ViewModelOneInstance.MKVALCURR.ValueDouble == 65535)
            {
                if (temp == 65535 || temp == -1)
                    temp = 0;
            }
            this.ValueInternal = temp;
        }
        public string Brush
        {
            get
            {
                string Result = "DefaultGroupBG";
                double temp = Dispaccio.Instance.ViewModelOneInstance.QKVALCURR.ValueDouble;
                if (Dispaccio.Instance.ViewModelOneInstance.MKVALCURR.ValueDouble == 0 || Dispaccio.Instance.ViewModelOneInstance.MKVALCURR.ValueDouble == 65535)
                {
                    if (temp == 65535 || temp == -1)
                        Result = "RossoAcceso";
                }
                return Result;
            }
        }
    }
}
