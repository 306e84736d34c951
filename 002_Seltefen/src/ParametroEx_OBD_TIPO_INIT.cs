/*
 * Offers the OBD_TIPO_INIT choices, dropping those the hardware of the firmware in use cannot
 * support.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Seltefen.Priv;
namespace Seltefen
{
	public class ParametroEx_OBD_TIPO_INIT : ParametroEx
    {
		public ParametroEx_OBD_TIPO_INIT() : base()
        {
			ParaNameList.Add("OBD_TIPO_INIT");
			Init();
			SetOptions();
        }

		public override void SetOptions()
        {
			Dispaccio.Instance.ViewModelOneInstance.OBD_TIPO_INIT.SetOptions();
			Dictionary<object, ComboboxItemDefinition> tmpOptions = Dispaccio.Instance.ViewModelOneInstance.OBD_TIPO_INIT.Options;
			// Without LIN support, keys below 4 are removed; without CAN support, keys 4 to 9 are
			// removed. If both are missing, only keys above 9 remain. A null firmware or hardware
			// makes the comparison false, so nothing is removed.
			if (Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse?.Hardware?.HasObdLin == false)
			{
				tmpOptions = tmpOptions.Where(x => Convert.ToInt32(x.Key) >= 4).ToDictionary(x => x.Key, x => x.Value);
			}
			if (Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse?.Hardware?.HasObdCan == false)
			{
				tmpOptions = tmpOptions.Where(x => Convert.ToInt32(x.Key) < 4 || Convert.ToInt32(x.Key) > 9).ToDictionary(x => x.Key, x => x.Value);
			}
			Options = tmpOptions;
		}
	}
}
