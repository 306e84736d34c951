/*
 * Offers combobox values from 1 up to MIN_TIME_PPG divided by 1000 with integer division. The list
 * is rebuilt after each base Calculate, so it follows the current MIN_TIME_PPG. Example: 4500
 * gives 4, so the options are 1 to 4; a result of 0 leaves the list empty.
 */
using System.Collections.Generic;
using Seltefen.Common;
using Seltefen.Priv;

namespace Seltefen
{
    public class ParametroEx_TIMECURRLIMIT_CALC_EX : ParametroEx
    {
        public ParametroEx_TIMECURRLIMIT_CALC_EX() : base()
        {
            this.ParaNameList.Add(ParametersNameList.TIMECURRLIMIT.ToString());
            this.Description = "txt_593";

            this.Init();
            this.SetOptions();
        }

        protected override void Calculate()
        {
            base.Calculate();
            this.SetOptions();
            this.ForceUpdateOptions();
        }
        public override void SetOptions()
        {
            this.Options = new Dictionary<object, ComboboxItemDefinition>();

            int LIMIT = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.MIN_TIME_PPG.ValueDouble) / 1000;

            for (int i = 1; i <= LIMIT; i++)
            {
                this.Options.Add(i, new ComboboxItemDefinition(i.ToString()));
            }
        }
    }
}
