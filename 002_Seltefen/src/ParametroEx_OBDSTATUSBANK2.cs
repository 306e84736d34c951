/*
 * Decodes the B value of the OBD PID entry at Shared.OBDPIDIndex(3) bit by bit into txt_318,
 * txt_319 or "---". IsOpenLoop is computed alongside the text and is what ValueBool and Brush
 * expose. Each refresh therefore updates the label and its color together.
 */
using Seltefen.Common;
using Seltefen.Priv;
using System;
using System.Collections;

namespace Seltefen
{
    public class ParametroEx_OBDSTATUSBANK2 : ParametroEx
    {
        /// <summary>
        /// Cleared on every Calculate and set only when the txt_319 text is chosen.
        /// </summary>
        private bool IsOpenLoop;
        private Shared sh = new Shared();
        private int pidIndex = -1;

        public ParametroEx_OBDSTATUSBANK2()
        {
            pidIndex = sh.OBDPIDIndex(3);

            if (pidIndex != -1)
                ParaNameList.Add("OBD_PID" + pidIndex.ToString("00") + "_VAL_B");

            ParaNameList.Add(ParametersNameList.OBD_NUM_ECU.ToString());
            ParaNameList.Add(ParametersNameList.OBD_MASK.ToString());
            Description = "txt_373";
            Init();
        }

        protected override void Calculate()
        {
            String _StateFuel = "---";
            IsOpenLoop = false;
            if ((SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBD_NUM_ECU.Value) >= 1) && Dispaccio.Instance.ViewModelOneInstance.OBD_MASK.ValueBool)
            {
                pidIndex = sh.OBDPIDIndex(3);
                if (pidIndex != -1)
                {
                    Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("OBD_PID" + pidIndex.ToString("00") + "_VAL_B").Subscribe(this);

                    // BitArray maps the byte's least significant bit to index 0.
                    BitArray bits = new BitArray(new byte[] { (byte)Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("OBD_PID" + pidIndex.ToString("00") + "_VAL_B").Value });

                    // Bit 1 or 4 wins over bits 0, 2 and 3. Value 18 (bits 1 and 4) gives txt_318;
                    // value 4 (bit 2) gives txt_319 and sets IsOpenLoop; value 0 keeps "---".
                    if (bits[1] || bits[4])
                        _StateFuel = Dispaccio.Instance.GetTranslation("txt_318");
                    else if (bits[0] || bits[2] || bits[3])
                    {
                        _StateFuel = Dispaccio.Instance.GetTranslation("txt_319");
                        IsOpenLoop = true;
                    }
                }
            }

            // IsOpenLoop no longer changes after this point, so Brush matches the text set next.
            ForceUpdateColors();

            ValueInternal = _StateFuel;
        }

        /// <summary>
        /// Writes are ignored; only Calculate changes this flag.
        /// </summary>
        public override bool ValueBool
        {
            get
            {
                return IsOpenLoop;
            }
            set
            {
            }
        }
        public string Brush
        {
            get
            {
                string bck = "DefaultCockpitBG";
                if (IsOpenLoop) bck = "RossoAcceso";
                return bck;
            }
        }
    }
}
