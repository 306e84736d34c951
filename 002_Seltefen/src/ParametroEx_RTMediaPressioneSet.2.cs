/*
 * Edits the gas pressure set point through a combo whose keys are scaled by 16. Calculate finds
 * the first COMP_PRESS_GAS row with a zero percentage and divides that row's VAL by 16. SetValore
 * multiplies the chosen key by 16, stores it in RTTabCompGas_Centra_EX and recalculates the
 * pressure.
 */
using Seltefen.Priv;
using System.Collections.Generic;

namespace Seltefen
{
    public class ParametroEx_RTMediaPressioneSet : ParametroEx
    {
        public ParametroEx_RTMediaPressioneSet()
        {
            Description = "txt_410";
            ParaNameList.Add(ParametersNameList.COMP_PRESS_GAS_ACTIVE_1.ToString());
            ParaNameList.Add(ParametersNameList.COMP_PRESS_GAS_PERC_0.ToString());
            ParaNameList.Add(ParametersNameList.COMP_PRESS_GAS_VAL_0.ToString());
            Init();
        }

        #region Overrides

        protected override void Calculate()
        {
            var compData = Dispaccio.Instance.ViewModelOneInstance.GetCompDataByName("COMP_PRESS_GAS");
            int pos = 0; // ë necessario mettere l'SP che viene visualizzato (il primo)
            // pos stays 0 when compData is null or when none of rows 0-55 has a zero percentage,
            // so row 0 is used in both cases.
            if (compData != null)
            {
                for(int i=0;i<56;i++)
                {
                    if (Seltefen.Common.SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("COMP_PRESS_GAS_PERC_" + i.ToString()).Value) == 0)
                    {
                        pos = i;
                        break;
                    }
                }
            }

            // Example: a COMP_PRESS_GAS_VAL_4 of 1600 gives 100.
            ValueInternal = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("COMP_PRESS_GAS_VAL_" + pos.ToString()).ValueDouble / 16.0;
        }

        public override void SetValore(object Key)
        {
            // Key 100 is stored as 1600, the same scale that Calculate divides back out.
            Dispaccio.Instance.ViewModelOneInstance.RTTabCompGasCentra_EX.Value = Seltefen.Common.SELTEFENConvert.ToInt32(Key) * 16;
            // RecalcPressure(true) is called only after the new value is stored, so the
            // recalculation sees it.
            Seltefen.Common.Shared shared = new Seltefen.Common.Shared();

            // Ricalcolo Pressione
            shared.RecalcPressure(true);
        }

        public override void SetOptions()
        {
            if (Options == null)
            {
                Options = new Dictionary<object, ComboboxItemDefinition>();
            }

            // The list is cleared first so that a repeated call does not add the same keys twice.
            Options.Clear();

            for(int i =37; i<250; i++)
            {
                // Each label is i*16 divided by 1000 and shown with two decimals: key 37 shows
                // "0.59" (0.592) and key 249 shows "3.98". The decimal separator follows the
                // current culture.
                string temp = (Seltefen.Common.SELTEFENConvert.ToDecimal(i * 16) / 1000).ToString("0.00");
                Options.Add(i, new ComboboxItemDefinition(temp));
            }

        }
        #endregion Overrides

        /// <summary>
        /// Always visible and always enabled, whatever the base rules return.
        /// </summary>
        public override bool Visible
        {
            get
            {
                return true;
            }
        }


        public override bool Enabled
        {
            get
            {
                return true;
            }
        }
    }
}
