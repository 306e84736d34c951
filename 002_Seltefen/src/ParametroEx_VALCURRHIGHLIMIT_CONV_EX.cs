/*
 * Lists the raw VALCURRHIGHLIMIT positions 0 to 1023 whose current, pos × MKVALCURR_EX +
 * QKVALCURR_EX, is at least 5000, each labelled with that current to two decimals. A chosen key is
 * capped at 1020 and passed to the base SetValore on a new thread, so this call returns without
 * waiting.
 */
using System.Collections.Generic;
using System.Threading;
using Seltefen.Common;
using Seltefen.Priv;

namespace Seltefen
{
    public class ParametroEx_VALCURRHIGHLIMIT_CONV_EX : ParametroEx
    {
        public ParametroEx_VALCURRHIGHLIMIT_CONV_EX() : base()
        {
            this.ParaNameList.Add(ParametersNameList.VALCURRHIGHLIMIT.ToString());
            this.Description = "txt_534";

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

                // Example: with factor 11.05 and offset 0, position 452 gives 4994.60 and is left
                // out; 453 gives 5005.65 and is the first listed.
                if (rpos >= 5000)
                    this.Options.Add(pos, new ComboboxItemDefinition(rpos.ToString("0.00")));
            }
        }
        public override void SetValore(object Key)
        {
            int pos = SELTEFENConvert.ToInt32(Key);
            if (pos > 1020)  //Range change
                pos = 1020;

            Thread t = new Thread(() =>
            {
                nv(pos);
            });
            t.Start();
        }
        void nv(object Key)
        {
            base.SetValore(Key);
        }
    }
}
