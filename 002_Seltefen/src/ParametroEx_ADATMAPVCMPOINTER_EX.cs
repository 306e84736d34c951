/*
 * Turns a pressure reading into a row index of the REDU map. It divides by the ADATMAPTOLLVCM_EX
 * step and clamps the result to the map's y-axis length, or to 15 rows when no REDU map is found.
 * The pressure comes from PRESS_MAP, or from an OBD PID value when PTRLOADVALVETR_MASK is set.
 */
using System;
using System.Linq;
using Seltefen.Priv;

namespace Seltefen
{
    /// <summary>
    /// Classe per la gestione del valore ADATMAPVCMPOINTER_EX
    /// </summary>
    public class ParametroEx_ADATMAPVCMPOINTER_EX : ParametroEx
    {
        private int mapRow = 15;
        private double conv = 0.39215686274509803;

        public ParametroEx_ADATMAPVCMPOINTER_EX() : base()
        {
            ParaNameList.Add("PRESS_MAP");
            ParaNameList.Add("PTRLOADVALVETR_MASK");
            ParaNameList.Add("OBD_MASK");
            ParaNameList.Add("OBD_NUM_ECU");

            var mapRedu = Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (int)MapsType.REDU);
            if (mapRedu != null)
                this.mapRow = mapRedu.yAxisLength;

            ConversionModel = string.Empty;
            Description = "VCM";

            Init();
        }

        protected override void Calculate()
        {
            var shared = new Common.Shared();

            int value = Common.SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.PRESS_MAP.Value);

            if (Dispaccio.Instance.ViewModelOneInstance.PTRLOADVALVETR_MASK.ValueBool)
            {
                // The OBD value needs three things: a found PID index, at least one OBD ECU and
                // OBD_MASK on. Otherwise the pressure is taken as 0, which gives row 0. The PID's
                // _VAL_A parameter is subscribed to and then read, scaled by conv times 10; a raw
                // 51 gives about 200.
                int obdPidIndex = shared.OBDPIDIndex(0x04);
                if (obdPidIndex != -1 && Common.SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBD_NUM_ECU.Value) > 0 && Dispaccio.Instance.ViewModelOneInstance.OBD_MASK.ValueBool)
                {
                    Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("OBD_PID" + obdPidIndex.ToString("00") + "_VAL_A").Subscribe(this);
                    value = Common.SELTEFENConvert.ToInt32((Common.SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("OBD_PID" + obdPidIndex.ToString("00") + "_VAL_A").Value) * conv * 10d));
                }
                else
                {
                    value = 0;
                }
            }

            // Example with step 64: 640 gives 10-1=9. Values under 64 give -1, which clamps to 0
            // below. With 15 rows, anything from 960 up clamps to 14.
            value = (value / Common.SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.ADATMAPTOLLVCM_EX.Value)) - 1;

            if (value < 0)
                value = 0;

            if (value > (mapRow - 1))
                value = mapRow - 1;

            ValueInternal = value;
        }

        public override void SetValore(object Key)
        {
        }
    }
}
