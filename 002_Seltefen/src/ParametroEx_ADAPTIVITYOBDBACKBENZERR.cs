/*
 * Collects the fault codes stored in the parameters ERRORESELETTIVO_12 to ERRORESELETTIVO_24 (13
 * slots) and exposes them as a list of decoded strings. The entry is visible only for firmware
 * read dates after 2014. ParametroEx_ADAPTIVITYOBDSELECTIVEERR stops at slot 11 for such firmware,
 * so the two entries split one error table between them.
 */
using System;
using System.Collections.Generic;
using Seltefen.Common;

namespace Seltefen
{
    public class ParametroEx_ADAPTIVITYOBDBACKBENZERR : ParametroEx
    {
        public ParametroEx_ADAPTIVITYOBDBACKBENZERR()
        {
            for (Int32 i = 12; i < 25; i++)
            {
                this.ParaNameList.Add("ERRORESELETTIVO_" + i.ToString("00"));
            }

            this.Init();
        }

        protected override void Calculate()
        {
            Seltefen.Common.Shared sh = new Seltefen.Common.Shared();
            List<String> ele = new List<string>();
            for (Int32 i = 12; i < 25; i++)
            {
                Int32 val = SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("ERRORESELETTIVO_" + i.ToString("00")).Value);
                // Zero or negative slots count as empty and are skipped, so the list can be empty.
                if (val > 0)
                {
                    String dtc = sh.DecodDTSData(val);
                    ele.Add(dtc);
                }
            }
            this.ValueInternal = ele;
        }

        public override Boolean Visible
        {
            get
            {
                return Priv.Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareReadDate.Year > 2014;
            }
        }
    }
}
