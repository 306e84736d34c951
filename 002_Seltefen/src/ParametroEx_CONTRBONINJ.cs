/*
 * Mirrors the CONTRB_ONINJ options from the shared view model with every key scaled down by 32. It
 * is visible when MaxPwr_EX is 2 or 3, and always for SuperExpert and above. The constructor
 * appends MaxPwr_EX's parameter names and then builds the options once. SetOptions refreshes the
 * source parameter's own options before copying them.
 */
using Seltefen.Common;
using Seltefen.Priv;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Seltefen
{
    public class ParametroEx_CONTRBONINJ : ParametroEx
    {
        public ParametroEx_CONTRBONINJ()
        {
            ParaNameList.Add(ParametersNameList.CONTRB_ONINJ.ToString());
            Priv.Dispaccio.Instance.ViewModelOneInstance.MaxPwr_EX.ParaNameList.ForEach(x => ParaNameList.Add(x));
            Init();
            SetOptions();
        }

        public override void SetOptions()
        {
            // When the view model is not available the method does nothing, and Options keeps
            // whatever it held before.
            if (Priv.Dispaccio.Instance.ViewModelOneInstance != null && ParaNameList.Count > 0)
            {
                Priv.Dispaccio.Instance.ViewModelOneInstance.CONTRB_ONINJ.SetOptions();
                if (Options == null)
                {
                    Options = new Dictionary<object, ComboboxItemDefinition>();
                }

                Options.Clear();
                foreach (KeyValuePair<object, ComboboxItemDefinition> item in Priv.Dispaccio.Instance.ViewModelOneInstance.CONTRB_ONINJ.Options.ToList())
                {
                    // Each new key is Floor(key / 32) as a decimal, so source key 96 becomes 3 and
                    // 100 also becomes 3. If two source keys fall in the same block of 32, Add
                    // throws on the second one.
                    Options.Add(Math.Floor(item.Key.ToDecimal() / 32), new ComboboxItemDefinition(item.Value.Value));
                }
            }
        }

        public override bool Visible
        {
            get
            {
                return Priv.Dispaccio.Instance.ViewModelOneInstance.MaxPwr_EX.Value.ToInt32() == 2 || Priv.Dispaccio.Instance.ViewModelOneInstance.MaxPwr_EX.Value.ToInt32() == 3 || Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnumUserLevel.SuperExpert;
            }
        }
    }
}
