/*
 * Keeps the raw VALCURRLOWLIMIT positions 0 to 1023 whose pos × MKVALCURR_EX + QKVALCURR_EX is at
 * most 2000, each labelled with the position number itself. Each SetOptions call clears the list
 * and rebuilds it from the factor and offset read at that moment. With factor 0 and an offset of
 * at most 2000, every position qualifies.
 */
using System.Collections.Generic;
using Seltefen.Priv;
using Seltefen.Common;

namespace Seltefen
{
    public class ParametroEx_VALCURRLOWLIMIT_EX : ParametroEx
    {
        public ParametroEx_VALCURRLOWLIMIT_EX() : base()
        {
            this.ParaNameList.Add(ParametersNameList.VALCURRLOWLIMIT.ToString());
            this.Description = "Curr Low Limit";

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
            for (int i = 0; i < 1024; i++)
            {
                pos = i;
                if (pos * MKVALCURR_EX + QKVALCURR_EX <= 2000)
                    this.Options.Add(pos, new ComboboxItemDefinition(pos.ToString()));
            }
        }
    }
}
