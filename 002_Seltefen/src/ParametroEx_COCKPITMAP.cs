/*
 * Shows the PRESS_MAP measure and, when OBDREADLOADENGINE is set, a second line with the OBD PID
 * 0x04 value as a percentage. Description adds a matching second label line under the same four
 * conditions. The OBD slot for PID 0x04 is looked up at construction to list its value name, and
 * again on each calculation before it is read.
 */
using System;
using Seltefen.Common;
using Seltefen.Priv;

namespace Seltefen
{
    /// <summary>
    /// Description of ParametroEx_COCKPITMAP.
    /// </summary>
    public class ParametroEx_COCKPITMAP : ParametroEx
    {
        private Shared sh = new Shared();
        /// <summary>
        /// A value of -1 means no OBD slot holds PID 0x04, and no percentage line is added.
        /// </summary>
        private int pidIndex = -1;

        public ParametroEx_COCKPITMAP()
        {
            ParaNameList.Add("PRESS_MAP");
            pidIndex = sh.OBDPIDIndex(0x04);
            if (pidIndex != -1)
            {
                ParaNameList.Add("OBD_PID" + pidIndex.ToString("00") + "_VAL_A");
            }
            ParaNameList.Add("OBD_NUM_ECU");
            ParaNameList.Add("OBD_MASK");
            ParaNameList.Add("VK_MASK");
            Init();
        }

        protected override void Calculate()
        {
            string output = "---";
            // VK_MASK or a user level of ISP or above unlocks the value; otherwise it stays "---".
            if (Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool || Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnumUserLevel.ISP)
            {
                output = Dispaccio.Instance.ViewModelOneInstance.PRESS_MAP.ValueMeasure;

                if (Dispaccio.Instance.ViewModelOneInstance.OBDREADLOADENGINE != null
                    && Dispaccio.Instance.ViewModelOneInstance.OBDREADLOADENGINE.ValueBool
                    && Dispaccio.Instance.ViewModelOneInstance.OBD_NUM_ECU.Value.ToInt32() >= 1
                    && Dispaccio.Instance.ViewModelOneInstance.OBD_MASK.ValueBool)
                {
                    pidIndex = sh.OBDPIDIndex(0x04);
                    if (pidIndex != -1)
                    {
                        Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("OBD_PID" + pidIndex.ToString("00") + "_VAL_A").Subscribe(this);
                        decimal a = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("OBD_PID" + pidIndex.ToString("00") + "_VAL_A").Value.ToDecimal();
                        // The factor is 100/255, which scales the raw byte range 0..255 to 0..100
                        // %: raw 128 gives "50.20 %".
                        a *= 0.3921568627450980392156862745m;
                        output += Environment.NewLine + a.ToString("0.00") + " %";
                    }
                }
            }

            ValueInternal = output;
        }

        /// <summary>
        /// Returns the already formatted text, which may hold two lines.
        /// </summary>
        public override string ValueMeasure
        {
            get
            {
                return Value.ToString();
            }
        }

        /// <summary>
        /// Adds the second label under the same conditions as Calculate, so label lines and value
        /// lines match.
        /// </summary>
        public override string Description
        {
            get
            {
                string s = Dispaccio.Instance.GetTranslation("txt_478");
                if (Dispaccio.Instance.ViewModelOneInstance.OBDREADLOADENGINE != null
                    && Dispaccio.Instance.ViewModelOneInstance.OBDREADLOADENGINE.ValueBool
                    && Dispaccio.Instance.ViewModelOneInstance.OBD_NUM_ECU.Value.ToInt32() >= 1
                    && Dispaccio.Instance.ViewModelOneInstance.OBD_MASK.ValueBool) s += Environment.NewLine + Dispaccio.Instance.GetTranslation("txt_325");
                return s;
            }
        }
    }
}
