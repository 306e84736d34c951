/*
 * Shows RPM_COM converted through the factor from Shared.CalculateRPMFactor, and converts a chosen
 * value back the same way. Both directions compute factor / x with integer division, so the shown
 * and stored values are each other's quotient, up to truncation. 0 and 0xffff skip the division.
 * SelectedValue maps the current value onto the combo box options and falls back when no option
 * matches exactly.
 */
using System.Collections.Generic;
using System.Linq;
using Seltefen.Common;
using Seltefen.Models;
using Seltefen.Priv;


namespace Seltefen
{
    public class ParametroEx_RPMCOM : ParametroEx
    {
        public ParametroEx_RPMCOM()
            : base()
        {
            ParaNameList.Add("RPM_COM");

            Init();

            SetOptions();
        }

        protected override void Calculate()
        {
            Shared shared = new Shared();
            // 0 and 0xffff are shown as they are; for example, a stored 0xffff displays as 65535.
            int kwatvapcom = Dispaccio.Instance.ViewModelOneInstance.RPM_COM.Value.ToInt32();
            long factor = shared.CalculateRPMFactor();
            switch (kwatvapcom)
            {
                case 0:
                    break;
                case 0xffff:
                    break;
                default:
                    kwatvapcom = (factor / kwatvapcom).ToInt32();
                    break;
            }
            ValueInternal = kwatvapcom;
           
        }

       

        public override void SetValore(object Key)
        {
            Shared shared = new Shared();

            int KWATVAPCOM = Key.ToInt32();
            long factor = shared.CalculateRPMFactor();
            switch(KWATVAPCOM)
            {
                // Case 0 has no statements, so it falls into the 0xffff case: choosing 0 stores
                // 0xffff in both RPM_COM and SOH_TFRAINJ_COM.
                case 0:
                
                case 0xffff:
                    KWATVAPCOM = 0xffff;
                    Dispaccio.Instance.Plist.Add(ParaNameList[0], KWATVAPCOM);
                    Dispaccio.Instance.Plist.Add("SOH_TFRAINJ_COM", KWATVAPCOM);
                    break;

                default:
                    KWATVAPCOM = (factor / KWATVAPCOM).ToInt32();
                    Dispaccio.Instance.Plist.Add(ParaNameList[0], KWATVAPCOM);
                    // SOH_TFRAINJ_COM gets half of RPM_COM, truncated, when FAT_RPM_X1X2 is 2.
                    if (Dispaccio.Instance.ViewModelOneInstance.FAT_RPM_X1X2.ValueDouble == 2)
                    {
                        KWATVAPCOM /= 2;
                    }
                    Dispaccio.Instance.Plist.Add("SOH_TFRAINJ_COM", KWATVAPCOM);
                    break;
            }
           


            Dispaccio.Instance.Plist.Execute();

        }

        public override System.Collections.Generic.KeyValuePair<object, ComboboxItemDefinition> SelectedValue
        {
            get
            {

                object val = this.Value;
                System.Collections.Generic.KeyValuePair<object, ComboboxItemDefinition> tmp = new System.Collections.Generic.KeyValuePair<object, ComboboxItemDefinition>();
                if (val != null)
                {
                    // Compares string forms, so keys and values boxed as different numeric types
                    // still match.
                    tmp = this.Options.FirstOrDefault(x => x.Key.ToString() == val.ToString());
                    if (tmp.Key == null)
                    {
     
                        // A stored 0xffff maps to the 0 option, matching SetValore, which stores
                        // 0xffff for a choice of 0.
                        if (val.ToInt32() == 0xffff)
                        {
                            tmp = this.Options.FirstOrDefault(x => x.Key.ToString() == "0");

                        }
                        if (tmp.Key == null)
                        {
                            // Otherwise takes the first option, in dictionary enumeration order,
                            // whose key is at least the value. For example, value 2600 with keys
                            // 2000, 2500 and 3000 selects 3000.
                            for (int i = 0; i < Options.Count; i++)
                            {
                                if (Options.ToList()[i].Key.ToInt32() >= val.ToInt32())
                                {
                                    tmp = Options.ToList()[i];
                                    break;
                                }
                            }
                        }
                        // If there is still no match, the getter itself writes the second option's
                        // key through SetValore and returns the empty pair.
                        if (tmp.Key == null && Options.Count > 1)
                        {
                            SetValore(Options.ElementAt(1).Key);
                        }
                    }
                }
                System.Collections.Generic.KeyValuePair<object, ComboboxItemDefinition> ret = tmp;

                return ret;
            }
            set
            {
                // An empty pair, such as a default KeyValuePair, is ignored.
                if (value.Key != null)
                {
                    SetValore(value.Key);
                }
            }
        }

    }
}
