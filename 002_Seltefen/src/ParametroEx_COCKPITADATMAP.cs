/*
 * Shows the adaptive map cell at the current working point as base plus delta, or "---" while
 * ABILACQ_MAP_MASK is clear. The constructor resolves the delta map once and lists the mask and
 * both pointer parameters' names. Calculate uses the rpm and vcm pointers to pick the same cell in
 * the base and delta tables. Switching the mask on and off drives the AdaptMapRis subscription,
 * which the unsubscribed flag tracks.
 */
using Seltefen.Common;
using Seltefen.Models;
using Seltefen.Priv;
using System.Linq;

namespace Seltefen
{
    /// <summary>
    /// Description of ParametroEx_COCKPITADATMAP.
    /// </summary>
    public class ParametroEx_COCKPITADATMAP : ParametroEx
    {
        /// <summary>
        /// Looked up once here; null if Maps holds no MAPDelta entry, which skips subscribing and
        /// counts the delta term as 0.
        /// </summary>
        private Map map;
        private bool unsubscribed;

        public ParametroEx_COCKPITADATMAP()
        {
            map = Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (byte)MapType.MAPDelta);
            ParaNameList.Add("ABILACQ_MAP_MASK");
            ParaNameList.AddRange(Dispaccio.Instance.ViewModelOneInstance.ADATMAPRPMPOINTER_EX.ParaNameList);
            ParaNameList.AddRange(Dispaccio.Instance.ViewModelOneInstance.ADATMAPVCMPOINTER_EX.ParaNameList);
            Description = "txt_324";
            Init();
        }

        protected override void Calculate()
        {
            string output = "---";

            if (Dispaccio.Instance.ViewModelOneInstance.ABILACQ_MAP_MASK.ValueBool)
            {
                // LoopType 0 is switched to 2 only once. That pass subscribes to AdaptMapRis; later
                // passes subscribe again only after the mask was cleared and the subscription dropped.
                if (map != null && map.LoopType == 0)
                {
                    map.LoopType = 2;
                    Dispaccio.Instance.ViewModelOneInstance.AdaptMapRis.Subscribe(this);
                    unsubscribed = false;
                }
                else if (map != null && unsubscribed)
                {
                    Dispaccio.Instance.ViewModelOneInstance.AdaptMapRis.Subscribe(this);
                    unsubscribed = false;
                }
                int ptrRpm = Dispaccio.Instance.ViewModelOneInstance.ADATMAPRPMPOINTER_EX.Value.ToInt32();
                int ptrVcm = Dispaccio.Instance.ViewModelOneInstance.ADATMAPVCMPOINTER_EX.Value.ToInt32();
                Map baseMap = Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (byte)MapType.MAP_BASE);

                // Lettura del valore della mappa di base
                int baseMapVal = 0;
                // Both tables are read at Rows[ptrVcm][ptrRpm + 1], so the rpm pointer is shifted
                // by one column: ptrVcm 3 and ptrRpm 0 read row 3, column 1.
                if (baseMap != null && baseMap.dataToUse != null)
                    baseMapVal = baseMap.dataToUse.Rows[ptrVcm][ptrRpm + 1].ToInt32();

                // Lettura del valore della mappa delta
                int deltaMapVal = 0;
                if (map != null && map.dataToUse != null) deltaMapVal = map.dataToUse.Rows[ptrVcm][ptrRpm + 1].ToInt32();

                // A missing table adds 0; base 120 with delta -5 shows "115".
                output = (deltaMapVal + baseMapVal).ToString();
            }
            else if (map != null)
            {
                Dispaccio.Instance.ViewModelOneInstance.AdaptMapRis.Unsubscribe(this);
                unsubscribed = true;
            }

            ValueInternal = output;
        }
    }
}
