/*
 * Lists the raw VALCURRLOWLIMIT positions 0 to 1023 whose current, pos × MKVALCURR_EX +
 * QKVALCURR_EX, is at most 2000, labelled with that current to two decimals. A negative current is
 * shown as 0.00. Example: with factor 11.05 and offset -30, positions 0 to 2 show 0.00, 183 shows
 * 1992.15, and 184 gives 2003.20 and is left out.
 */
using System.Collections.Generic;
using Seltefen.Priv;
using Seltefen.Common;

namespace Seltefen
{
    public class ParametroEx_VALCURRLOWLIMIT_CONV_EX : ParametroEx
    {
        public ParametroEx_VALCURRLOWLIMIT_CONV_EX() : base()
        {
            this.ParaNameList.Add(ParametersNameList.VALCURRLOWLIMIT.ToString());
            this.Description = "Curr Low Limit mA";

            this.Init();
            this.SetOptions();
        }

        public override void SetOptions()
        {
            double MKVALCURR_EX = Dispaccio.Instance.ViewModelOneInstance.MKVALCURR_EX.ValueDouble;
            double QKVALCURR_EX = Dispaccio.Instance.ViewModelOneInstance.QKVALCURR_EX.ValueDouble;

            if (this.Options == null)
                this.Options = new Dictionary<object, ComboboxItemDefinition>();

            this.Options.Clear();

            int pos = 0;
            double rpos = 0;
            for (int i = 0; i < 1024; i++)
            {
                pos = i;
                rpos = pos * MKVALCURR_EX + QKVALCURR_EX;
                if (rpos <= 2000)
                {
                    if (rpos < 0)
                        rpos = 0;
                    this.Options.Add(pos, new ComboboxItemDefinition(rpos.ToString("0.00")));
                }
            }
        }
    }
}
