/*
 * Wraps TMORTOINJB with keys divided by 32, just like ParametroEx_TMORTOINJB, but has no Visible
 * override, so visibility comes from the ParametroEx base instead of MaxPwr_EX.
 */
using Seltefen.Common;
using Seltefen.Priv;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Seltefen
{
    public class ParametroEx_TMORTOINJBMAP : ParametroEx
    {
        public ParametroEx_TMORTOINJBMAP()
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
                    // Each key is Floor(key / 32) as a decimal, so 96 becomes 3. Two source keys
                    // in the same block of 32 make Add throw on the second one.
                    Options.Add(Math.Floor(item.Key.ToDecimal() / 32), new ComboboxItemDefinition(item.Value.Value));
                }
            }
        }
    }
}
