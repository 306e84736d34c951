/*
 * Shows the PRESS_1 measure to users with VK_MASK set or at least ISP level. When
 * USE_ABSOLUTE_PRESSURE_COMP is set, it adds a second line with the absolute gas pressure, and
 * Description adds a matching label.
 */
using System;
using Seltefen.Common;
using Seltefen.Priv;

namespace Seltefen
{
    /// <summary>
    /// Description of ParametroEx_COCKPITPRESS.
    /// </summary>
    public class ParametroEx_COCKPITPRESS : ParametroEx
    {
        public ParametroEx_COCKPITPRESS()
        {
            ParaNameList.Add("PRESS_1");
            ParaNameList.Add("VK_MASK");
            ParaNameList.Add("USE_ABSOLUTE_PRESSURE_COMP");
            ParaNameList.Add("PRESS_GAS_ABS");
            Description = "txt_477";
            Init();
        }

        protected override void Calculate()
        {
            string output = "---";
            if (Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool || Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnumUserLevel.ISP)
            {
                output = Dispaccio.Instance.ViewModelOneInstance.PRESS_1.ValueMeasure;
                if (Dispaccio.Instance.ViewModelOneInstance.USE_ABSOLUTE_PRESSURE_COMP.ValueBool) output += $"{System.Environment.NewLine}{System.Convert.ToDouble(Dispaccio.Instance.ViewModelOneInstance.PRESS_GAS_ABS.ValueMeasure):0.##}";
            }

            ValueInternal = output;
        }

        public override string ValueMeasure
        {
            get
            {
                // Value already holds the formatted, possibly two-line text.
                return Value.ToString();
            }
        }

        public override string Description
        {
            get
            {
                string s =  Dispaccio.Instance.GetTranslation("txt_477");
                if (Dispaccio.Instance.ViewModelOneInstance.USE_ABSOLUTE_PRESSURE_COMP.ValueBool) s += Environment.NewLine + Dispaccio.Instance.GetTranslation("txt_606"); //Assoluta
                return s;
            }
        }
    }
}
