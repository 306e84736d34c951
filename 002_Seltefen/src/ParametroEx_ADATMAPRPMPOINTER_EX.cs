/*
 * Turns the current RPM_EX reading into a column index of the REDU map. The index is clamped to
 * that map's x-axis length, or to 16 columns when no REDU map is found.
 */
using System;
using System.Linq;
using Seltefen.Priv;

namespace Seltefen
{
    /// <summary>
    /// Classe per la gestione del valore ADATMAPRPMPOINTER_EX
    /// </summary>
    public class ParametroEx_ADATMAPRPMPOINTER_EX : ParametroEx
    {
        private int mapCol = 16;

        public ParametroEx_ADATMAPRPMPOINTER_EX() : base()
        {
            ParaNameList.Add("PERIOD_GM");

            var mapRedu = Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (int)MapsType.REDU);
            if (mapRedu != null)
                this.mapCol = mapRedu.xAxisLength;

            Init();
        }

        protected override void Calculate()
        {
            int IndexRPM = 0;
            int currRpm = Common.SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.RPM_EX.Value);
            // Below 2816 each column spans 256 rpm, and from 2816 up each spans 512. For example,
            // 1000 gives 3-2=1, 2816 gives 5+3=8 and 4000 gives 7+3=10. Under 512 the result is
            // negative and clamps to 0. With 16 columns, 6144 and up clamps to 15.
            if (currRpm < 2816)
                IndexRPM = (currRpm / 256) - 2;
            else
                IndexRPM = (currRpm / 512) + 3;

            if (IndexRPM < 0)
                IndexRPM = 0;

            if (IndexRPM > (mapCol - 1))
                IndexRPM = mapCol - 1;

            ValueInternal = IndexRPM;
        }

        public override void SetValore(object Key)
        {
        }
    }
}
