/*
 * Mirrors the TMORTOINJB options from the shared view model with every key divided by 32 and
 * floored. It is visible when MaxPwr_EX is 2 or 3, and always for SuperExpert and above. The
 * constructor appends MaxPwr_EX's parameter names and then builds the options once; SetOptions
 * refreshes the source options before copying them.
 */
using Seltefen.Common;
using Seltefen.Priv;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Seltefen
{
    public class ParametroEx_TMORTOINJB : ParametroEx
    {
        public ParametroEx_TMORTOINJB()
        {
            ParaNameList.Add(ParametersNameList.TMORTOINJB.ToString());
            Priv.Dispaccio.Instance.ViewModelOneInstance.MaxPwr_EX.ParaNameList.ForEach(x => ParaNameList.Add(x));
            Init();
            SetOptions();
        }

        public override void SetOptions()
        {
            if (Priv.Dispaccio.Instance.ViewModelOneInstance != null && ParaNameList.Count > 0)
            {
                Priv.Dispaccio.Instance.ViewModelOneInstance.TMORTOINJB.SetOptions();
                if (Options == null)
                {
                    Options = new Dictionary<object, ComboboxItemDefinition>();
                }

                Options.Clear();
                foreach (KeyValuePair<object, ComboboxItemDefinition> item in Priv.Dispaccio.Instance.ViewModelOneInstance.TMORTOINJB.Options.ToList())
                {
                    // Source key 64 becomes 2 and 95 becomes 2 as well. If two source keys fall in
                    // the same block of 32, Add throws on the second one.
                    Options.Add(Math.Floor(item.Key.ToDecimal() / 32), new ComboboxItemDefinition(item.Value.Value));
                }
            }
        }

        public override bool Visible
        {
            get
            {
                int maxPwrEx = Priv.Dispaccio.Instance.ViewModelOneInstance.MaxPwr_EX.Value.ToInt32();
                // This is the same rule as CONTRB_ONINJ's Visible: any MaxPwr_EX outside 2 and 3
                // hides the control for users below SuperExpert.
                return (maxPwrEx == 2|| maxPwrEx ==3) || Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnumUserLevel.SuperExpert;
            }
        }
    }
}
