/*
 * Offers the OBD_TIPO_INIT choices, filtered by what the hardware of the firmware in use reports.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Seltefen.Priv;

namespace Seltefen
{
    public class ParametroEx_OBD_TIPO_INIT : ParametroEx
    {
        public ParametroEx_OBD_TIPO_INIT()
        {
            ParaNameList.Add(Common.ParametersNameList.OBD_TIPO_INIT.ToString());
            Init();
            SetOptions();
        }

        public override void SetOptions()
        {
            Dispaccio.Instance.ViewModelOneInstance.OBD_TIPO_INIT.SetOptions();
            Dictionary<object, ComboboxItemDefinition> newOpt = Dispaccio.Instance.ViewModelOneInstance.OBD_TIPO_INIT.Options;
            // HasObdLin false drops keys below 4, and HasObdCan false drops keys 4 to 9. With both
            // false, only keys above 9 remain. A null firmware or hardware makes each test false
            // and keeps every option.
            if (Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse?.Hardware?.HasObdLin == false)
                newOpt = newOpt.Where(x => Convert.ToInt32(x.Key) >= 4).ToDictionary(x => x.Key, x => x.Value);
            if (Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse?.Hardware?.HasObdCan == false)
                newOpt = newOpt.Where(x => Convert.ToInt32(x.Key) < 4 || Convert.ToInt32(x.Key) > 9).ToDictionary(x => x.Key, x => x.Value);
            Options = newOpt;
        }
    }
}
