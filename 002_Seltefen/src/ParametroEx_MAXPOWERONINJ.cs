/*
 * Mirrors the MAXPOWER_ONINJ options from the shared view model with every key divided by 256 and
 * floored. It is visible when MaxPwr_EX is between 1 and 9, and always for SuperExpert and above.
 * The constructor appends MaxPwr_EX's parameter names and then builds the options once.
 */
using Seltefen.Common;
using Seltefen.Priv;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Seltefen
{
    public class ParametroEx_MAXPOWERONINJ : ParametroEx
    {
        public ParametroEx_MAXPOWERONINJ()
        {
            ParaNameList.Add(ParametersNameList.MAXPOWER_ONINJ.ToString());
            Priv.Dispaccio.Instance.ViewModelOneInstance.MaxPwr_EX.ParaNameList.ForEach(x => ParaNameList.Add(x));
            Init();
            SetOptions();
        }

        public override void SetOptions()
        {
            if (Priv.Dispaccio.Instance.ViewModelOneInstance != null && ParaNameList.Count > 0)
            {
                Priv.Dispaccio.Instance.ViewModelOneInstance.MAXPOWER_ONINJ.SetOptions();
                if (Options == null)
                {
                    Options = new Dictionary<object, ComboboxItemDefinition>();
                }

                Options.Clear();
                foreach (KeyValuePair<object, ComboboxItemDefinition> item in Priv.Dispaccio.Instance.ViewModelOneInstance.MAXPOWER_ONINJ.Options.ToList())
                {
                    // 0x0100 is 256, so source key 512 becomes 2 and 767 also becomes 2. If two
                    // source keys land on the same result, Add throws on the second one.
                    Options.Add(Math.Floor(item.Key.ToDecimal() / 0x0100), new ComboboxItemDefinition(item.Value.Value));
                }
            }
        }

        public override bool Visible
        {
            get
            {
                int maxPwrEx = Priv.Dispaccio.Instance.ViewModelOneInstance.MaxPwr_EX.Value.ToInt32();
                // Both ends of the range are excluded: MaxPwr_EX 0 or 10 hides the control for
                // users below SuperExpert.
                return (maxPwrEx > 0 && maxPwrEx < 10) || Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnumUserLevel.SuperExpert;
            }
        }
    }
}
