/*
 * Shows the cell of the OBD map at the current rpm and vcm pointers, or "---" unless ADAT_MASK and
 * OBD_MASK are both set. While enabled it switches the map's LoopType from 0 to 2 and subscribes
 * to AdaptOBDRis, and it unsubscribes when disabled. Unlike the delta map value, it keeps no flag
 * and subscribes on every enabled pass.
 */
using Seltefen.Common;
using Seltefen.Models;
using Seltefen.Priv;
using System.Linq;

namespace Seltefen
{
    /// <summary>
    /// Description of ParametroEx_COCKPITADATOBD.
    /// </summary>
    public class ParametroEx_COCKPITADATOBD : ParametroEx
    {
        private readonly Map map;

        public ParametroEx_COCKPITADATOBD()
        {
            map = Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (byte)MapType.MAPOBD);
            ParaNameList.Add("ADAT_MASK");
            ParaNameList.AddRange(Dispaccio.Instance.ViewModelOneInstance.ADATMAPRPMPOINTER_EX.ParaNameList);
            ParaNameList.AddRange(Dispaccio.Instance.ViewModelOneInstance.ADATMAPVCMPOINTER_EX.ParaNameList);
            Description = "txt_326";
            Init();
        }

        protected override void Calculate()
        {
            string output = "---";

            if (Dispaccio.Instance.ViewModelOneInstance.ADAT_MASK.ValueBool && Dispaccio.Instance.ViewModelOneInstance.OBD_MASK.ValueBool)
            {
                if (map != null)
                {
                    if (map.LoopType == 0) map.LoopType = 2;
                    Dispaccio.Instance.ViewModelOneInstance.AdaptOBDRis.Subscribe(this);
                }
                int ptrRpm = Dispaccio.Instance.ViewModelOneInstance.ADATMAPRPMPOINTER_EX.Value.ToInt32();
                int ptrVcm = Dispaccio.Instance.ViewModelOneInstance.ADATMAPVCMPOINTER_EX.Value.ToInt32();

                // Lettura del valore della mappa OBD
                int baseMapVal = 0;
                // Same cell rule as the adaptive map, Rows[ptrVcm][ptrRpm + 1]; no base map is
                // added, and a missing table shows "0".
                if (map != null && map.dataToUse != null)
                    baseMapVal = map.dataToUse.Rows[ptrVcm][ptrRpm + 1].ToInt32();

                output = baseMapVal.ToString();
            }
            else if (map != null) Dispaccio.Instance.ViewModelOneInstance.AdaptOBDRis.Unsubscribe(this);

            ValueInternal = output;
        }

        /// <summary>
        /// Hidden unless the firmware in use reports OBD hardware.
        /// </summary>
        public override bool Visible
        {
            get
            {
                return Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse.Hardware.OBD;
            }
        }
    }
}
