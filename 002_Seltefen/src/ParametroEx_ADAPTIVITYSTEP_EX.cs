/*
 * Turns the two acquisition flags of the main view model into a three-step learning phase and maps
 * that phase to a named colour for the display.
 */
using Seltefen.Common;
using Seltefen.Priv;

namespace Seltefen
{
    /// <summary>
    /// Fase dell'apprendimento della mappa di adattivita': 0 ferma, 1 prenotata (PRENOTA_ACQ_MASK),
    /// 2 in corso (DUR_MAP_ACQ_MASK). Brush ne da' il colore al riquadro lampeggiante.
    /// </summary>
    public class ParametroEx_ADAPTIVITYSTEP_EX : ParametroEx
    {
        public ParametroEx_ADAPTIVITYSTEP_EX() : base()
        {
            ParaNameList.Add("DUR_MAP_ACQ_MASK");
            ParaNameList.Add("PRENOTA_ACQ_MASK");
            Init();
        }

        protected override void Calculate()
        {
            int step = 0;
            // DUR_MAP_ACQ_MASK is tested first, so when both flags are set the step is 2, not 1.
            if (Dispaccio.Instance.ViewModelOneInstance.DUR_MAP_ACQ_MASK.ValueBool)
                step = 2;
            else if (Dispaccio.Instance.ViewModelOneInstance.PRENOTA_ACQ_MASK.ValueBool)
                step = 1;
            ValueInternal = step;
        }

        public string Brush
        {
            get
            {
                // Any value other than 1 or 2, including 0, falls through to Transparent.
                int color = SELTEFENConvert.ToInt32(Value);
                if (color == 1)
                {
                    return "GialloAcceso";
                }
                else if (color == 2)
                {
                    return "VerdeAcceso";
                }
                else
                {
                    return "Transparent";
                }
            }
            // The setter is empty, so writes to Brush are ignored and the colour always follows
            // Value.
            set
            {
            }
        }
    }
}
