/*
 * Reports a stability state for the adaptive MAP test as 0, 1 or 2, with a matching text and
 * colour name. Calculate sets 0 when all watched masks are on. It sets 1 when MAPC_SLOWE_MASK,
 * MAP_MODE_MASK or VK_MASK is off, and 2 when only MAPC_RPMOK_MASK or MAPC_VACOK_MASK is off.
 * Description and Brush are both derived from that value.
 */
using Seltefen.Priv;

namespace Seltefen
{
    /// <summary>
    /// Classe per la gestione del valore ADAPTIVITYSTABILITY_EX dalla combo MAP di test
    /// </summary>
    public class ParametroEx_ADAPTIVITYSTABILITY_EX : ParametroEx
    {
        public ParametroEx_ADAPTIVITYSTABILITY_EX() : base()
        {
            // Parametri letti dalla centralina
            ParaNameList.Add("MAPC_SLOWE_MASK");
            ParaNameList.Add("MAP_MODE_MASK");
            ParaNameList.Add("VK_MASK");
            ParaNameList.Add("TEMP_1");
            ParaNameList.Add("TEMPER_ADAT");
            ParaNameList.Add("MAPC_RPMOK_MASK");
            ParaNameList.Add("MAPC_VACOK_MASK");

            Init();

            // Impostazione valore non valido al costruttore per segnalare sempre la stabilità all'inizio del test vacuum
            ValueInternal = -1;
        }

        protected override void Calculate()
        {
            // Impostazione valore in modo che sia stabile
            ValueInternal = 0;

            // The first group takes precedence: with VK_MASK off and MAPC_VACOK_MASK also off, the
            // result is 1, not 2.
            if(!Dispaccio.Instance.ViewModelOneInstance.MAPC_SLOWE_MASK.ValueBool || 
               !Dispaccio.Instance.ViewModelOneInstance.MAP_MODE_MASK.ValueBool ||
               !Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool)
            {
                ValueInternal = 1;
            }
            else if (!Dispaccio.Instance.ViewModelOneInstance.MAPC_RPMOK_MASK.ValueBool || 
                     !Dispaccio.Instance.ViewModelOneInstance.MAPC_VACOK_MASK.ValueBool)
            {
                ValueInternal = 2;
            }
        }

        public override string Description
        {
            get
            {
                string DescriptionValue = string.Empty;
                if (Common.SELTEFENConvert.ToInt32(Value) == 1)
                {
                    // For state 1 the text names the first failing cause, checked in this order:
                    // MAP_MODE_MASK off, VK_MASK off, then TEMP_1 below TEMPER_ADAT. txt_257
                    // covers the rest, including MAPC_SLOWE_MASK off while the other two masks are
                    // on.
                    if (!Dispaccio.Instance.ViewModelOneInstance.MAP_MODE_MASK.ValueBool) 
                        DescriptionValue = Dispaccio.Instance.GetTranslation("txt_254");
                    else if (!Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool)
                        DescriptionValue = Dispaccio.Instance.GetTranslation("txt_255");
                    else if (Common.SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.TEMP_1.Value) < Common.SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.TEMPER_ADAT.Value))
                        DescriptionValue = Dispaccio.Instance.GetTranslation("txt_256");
                    else
                        DescriptionValue = Dispaccio.Instance.GetTranslation("txt_257");
                }
                else if (Common.SELTEFENConvert.ToInt32(Value) == 2)
                {
                    DescriptionValue = Dispaccio.Instance.GetTranslation("txt_253");
                }
                else
                {
                    // The initial -1 lands here as well as 0, so before the first Calculate it
                    // shows the same text and green brush as the stable state.
                    DescriptionValue = Dispaccio.Instance.GetTranslation("txt_252");
                }
                return DescriptionValue;
            }
            // Assignments are ignored, so the text always follows Value.
            set
            {

            }
        }

        /// <summary>
        /// Returns a resource key name, not a brush object: 1 gives red, 2 yellow, and any other
        /// value green.
        /// </summary>
        public string Brush
        {
            get
            {
                string BrushStr = string.Empty;
                if (Common.SELTEFENConvert.ToInt32(Value) == 1)
                {
                    BrushStr = "RossoAcceso";
                }
                else if (Common.SELTEFENConvert.ToInt32(Value) == 2)
                {
                    BrushStr = "GialloAcceso";
                }
                else
                {
                    BrushStr = "VerdeAcceso";
                }
                return BrushStr;
            }
        }
    }
}
