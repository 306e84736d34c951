/*
 * Offers the raw VALCURRHIGHLIMIT positions 0 to 1023 as options labelled with their own numbers.
 * The list is built only while Options is null, so later SetOptions calls keep the existing
 * entries.
 */
using System.Collections.Generic;
using Seltefen.Common;

namespace Seltefen
{
    public class ParametroEx_VALCURRHIGHLIMIT_EX : ParametroEx
    {
        public ParametroEx_VALCURRHIGHLIMIT_EX() : base()
        {
            this.ParaNameList.Add(ParametersNameList.VALCURRHIGHLIMIT.ToString());
            this.Description = "Curr High Limit";

            this.Init();
            this.SetOptions();
        }
        public override void SetOptions()
        {
            if (this.Options == null)
            {
                this.Options = new Dictionary<object, ComboboxItemDefinition>();
                this.Options.Clear();

                for (int i = 0; i < 1024; i++)
                {
                    this.Options.Add(i, new ComboboxItemDefinition(i.ToString()));
                }
            }
        }
    }
}
