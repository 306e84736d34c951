/*
 * Presents VALCURRHIGHLIMIT as a few named choices. The choices depend on the factor MKVALCURR_EX:
 * below 18 there are two fixed raw positions, otherwise three positions back-computed from
 * currents of 15000, 18000 and 22000. SelectedValue maps the stored raw value onto one choice.
 * SetValore writes the chosen key, but for key 1023 it asks for confirmation first.
 */
using System.Collections.Generic;
using System.Linq;
using Seltefen.Common;
using Seltefen.Priv;

namespace Seltefen
{
    public class ParametroEx_VALCURRLIMIT_AMB_EX : ParametroEx
    {
        public ParametroEx_VALCURRLIMIT_AMB_EX()
            : base()
        {
            ParaNameList.Add(ParametersNameList.VALCURRHIGHLIMIT.ToString());
            Description = "txt_596";

            this.Init();
            this.SetOptions();
        }

        public override void SetOptions()
        {
            if (this.Options == null)
                this.Options = new Dictionary<object, ComboboxItemDefinition>();

            this.Options.Clear();


            double MKVALCURR = Dispaccio.Instance.ViewModelOneInstance.MKVALCURR_EX.ValueDouble;
            double QKVALCURR = Dispaccio.Instance.ViewModelOneInstance.QKVALCURR_EX.ValueDouble;
            int pos = 0;

            if (MKVALCURR < 18)
            {
                this.Options.Add(1020, new ComboboxItemDefinition(Dispaccio.Instance.GetTranslation("txt_163")));
                this.Options.Add(1023, new ComboboxItemDefinition(Dispaccio.Instance.GetTranslation("txt_266")));
            }
            else
            {
                // Each key inverts current = position × factor + offset. Example: factor 25 and
                // offset 0 give 600, 720 and 880. If two targets convert to the same position,
                // Dictionary.Add throws.
                pos = SELTEFENConvert.ToInt32((15000 - QKVALCURR) / MKVALCURR);
                this.Options.Add(pos, new ComboboxItemDefinition(Dispaccio.Instance.GetTranslation("txt_061")));
                pos = SELTEFENConvert.ToInt32((18000 - QKVALCURR) / MKVALCURR);
                this.Options.Add(pos, new ComboboxItemDefinition(Dispaccio.Instance.GetTranslation("txt_121")));
                pos = SELTEFENConvert.ToInt32((22000 - QKVALCURR) / MKVALCURR);
                this.Options.Add(pos, new ComboboxItemDefinition(Dispaccio.Instance.GetTranslation("txt_062")));
            }
        }

        public override KeyValuePair<object, ComboboxItemDefinition> SelectedValue
        {
            get
            {
                int val = SELTEFENConvert.ToInt32(this.Value);

                KeyValuePair<object, ComboboxItemDefinition> retItem = new KeyValuePair<object, ComboboxItemDefinition>();
                if (this.Options != null)
                {
                    // Keys are compared as text, so an int key matches the stored value even
                    // though Options holds keys as object.
                    retItem = this.Options.FirstOrDefault(x => x.Key.ToString() == val.ToString());
                    if (retItem.Key == null)
                    {
                        // When the stored value is not a key and the factor is below 18, the first
                        // option is used. Otherwise the nearest key wins, and the earlier one on a
                        // tie. Example: options 600, 720 and 880 with stored 700 give differences
                        // 100, 20 and 180, so 720 is chosen.
                        if (Dispaccio.Instance.ViewModelOneInstance.MKVALCURR_EX.ValueDouble < 18)
                        {
                            retItem = this.Options.ElementAt(0);
                        }
                        else
                        {
                            int minimo = 50000;
                            int idx = 0;
                            for (int j = 0; j < this.Options.Count; j++)
                            {
                                int tmp = System.Math.Abs(SELTEFENConvert.ToInt32(this.Options.ElementAt(j).Key) - val);
                                if (tmp < minimo)
                                {
                                    minimo = tmp;
                                    idx = j;
                                }
                            }

                            retItem = this.Options.ElementAt(idx);
                        }
                    }
                }

                return retItem;
            }
            set
            {
                // A pair with a null key writes nothing.
                if (value.Key != null)
                {
                    SetValore(value.Key);
                }
            }
        }

        public override void SetValore(object Key)
        {
            if (SELTEFENConvert.ToInt32(Key) == 1023)
            {
                if (Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_594"), 1) == true)
                {
                    Dispaccio.Instance.ViewModelOneInstance.VALCURRHIGHLIMIT.UpdateValue(Key);
                }
                else
                {
                    // Declining leaves VALCURRHIGHLIMIT unchanged and starts ResetValue on a
                    // background STA thread, so this call returns at once.
                    System.Threading.Thread t = new System.Threading.Thread(ResetValue                    );
                    t.SetApartmentState(System.Threading.ApartmentState.STA);
                    t.IsBackground = true;
                    t.Start();
                }
            }
            else
            {
                Dispaccio.Instance.ViewModelOneInstance.VALCURRHIGHLIMIT.UpdateValue(Key);
            }
        }

        private void ResetValue()
        {
            // After a 300 ms pause, DoChangeEvent(true) is called on the VALCURRHIGHLIMIT message
            // parameter, but only if Exist() reports it present.
            System.Threading.Thread.Sleep(300);
            Models.MessageParameter m = Dispaccio.Instance.GetMessageParameter(ParametersNameList.VALCURRHIGHLIMIT.ToString());
            if (m.Exist() == true)
            {
                m.DoChangeEvent(true);
            }
        }

    }
}
