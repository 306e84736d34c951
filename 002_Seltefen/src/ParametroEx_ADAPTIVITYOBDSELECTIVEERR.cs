/*
 * Collects decoded fault codes from the ERRORESELETTIVO_nn parameters, starting at slot 00. The
 * constructor fixes the slot count max from the firmware read date: 25 slots before 2015,
 * otherwise 12. Slots 12 to 24 are then left to ParametroEx_ADAPTIVITYOBDBACKBENZERR.
 */
using System;
using System.Collections.Generic;
using Seltefen.Common;
namespace Seltefen
{
    public class ParametroEx_ADAPTIVITYOBDSELECTIVEERR : ParametroEx
    {
        /// <summary>
        /// Calculate reads the same number of slots that the constructor registered, and
        /// ValueDouble reports this count.
        /// </summary>
        private Int32 max = 12;
        public ParametroEx_ADAPTIVITYOBDSELECTIVEERR()
        {
            if (Priv.Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareReadDate.Year < 2015)
            {
                max = 25;
            }
            for (Int32 i = 0; i < max; i++)
            {
                this.ParaNameList.Add("ERRORESELETTIVO_" + i.ToString("00"));
            }

            this.Init();
        }

        protected override void Calculate()
        {
            Seltefen.Common.Shared sh = new Seltefen.Common.Shared();
            List<String> ele = new List<string>();
            for (Int32 i = 0; i < max; i++)
            {
                Int32 val = SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("ERRORESELETTIVO_" + i.ToString("00")).Value);
                // Only positive slots are decoded; the others are skipped.
                if (val > 0)
                {
                    String dtc = sh.DecodDTSData(val);
                    ele.Add(dtc);
                }
            }
            this.ValueInternal = ele;
        }

        public override double ValueDouble
        {
            get
            {
                // The setter discards any assigned value, so ValueDouble always returns the slot
                // count.
                return max;
            }
            set
            {

            }
        }
    }
}
