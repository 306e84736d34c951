/*
 * Reports map stability per environment as 0, 1 or 2, with a translated reason and a brush name
 * for display. ParaNameList watches seven parameters; Calculate reads five of them, and
 * Description also reads TEMP_1 and TEMPER_ADAT. Description and Brush derive from Value, so they
 * follow the last calculation.
 */
using Seltefen.Common;

namespace Seltefen
{
    /// <summary>
    /// STABILITA' DELLA MAPPA PER AMBIENTE
    /// </summary>
    public class ParametroEx_ADAPTIVITYSTABILITY_EX : ParametroEx
    {
        public ParametroEx_ADAPTIVITYSTABILITY_EX()
        {
            ParaNameList.Add(ParametersNameList.MAPC_SLOWE_MASK.ToString());
            ParaNameList.Add(ParametersNameList.MAP_MODE_MASK.ToString());
            ParaNameList.Add(ParametersNameList.VK_MASK.ToString());
            ParaNameList.Add(ParametersNameList.TEMP_1.ToString());
            ParaNameList.Add(ParametersNameList.TEMPER_ADAT.ToString());
            ParaNameList.Add(ParametersNameList.MAPC_RPMOK_MASK.ToString());
            ParaNameList.Add(ParametersNameList.MAPC_VACOK_MASK.ToString());
            Init();
            // ValueInternal is forced to -1 after Init; until Calculate runs again, Description
            // and Brush treat -1 like 0.
            ValueInternal = -1;
        }

        /// <summary>
        /// Value is 1 when any of SLOWE, MAP_MODE or VK is false; otherwise 2 when RPMOK or VACOK
        /// is false; otherwise 0. Example: all true except VACOK gives 2.
        /// </summary>
        protected override void Calculate()
        {
            ValueInternal = 0;
            if (!Priv.Dispaccio.Instance.ViewModelOneInstance.MAPC_SLOWE_MASK.ValueBool || !Priv.Dispaccio.Instance.ViewModelOneInstance.MAP_MODE_MASK.ValueBool || !Priv.Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool)
            {
                ValueInternal = 1;
                return;
            }

            if(!Priv.Dispaccio.Instance.ViewModelOneInstance.MAPC_RPMOK_MASK.ValueBool || !Priv.Dispaccio.Instance.ViewModelOneInstance.MAPC_VACOK_MASK.ValueBool)
            {
                ValueInternal = 2;
            }
        }

        /// <summary>
        /// Descrizione calcolata in base allo stato di stabilità
        /// </summary>
        public override string Description
        {
            get
            {
                string desc = string.Empty;

                // For value 1, the first failing check in this order gives the reason: not mapped,
                // VK off, TEMP_1 below TEMPER_ADAT, then the generic text. The SLOWE mask is not
                // examined, so a value of 1 caused only by it falls through to the temperature
                // check or txt_257.
                if(SELTEFENConvert.ToInt32(Value) == 1)
                {
                    if (!Priv.Dispaccio.Instance.ViewModelOneInstance.MAP_MODE_MASK.ValueBool)
                    {
                        desc = Priv.Dispaccio.Instance.GetTranslation("txt_254"); //non mappata
                    }
                    else if (!Priv.Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool)
                    {
                        desc = Priv.Dispaccio.Instance.GetTranslation("txt_255"); //ambiente non stabile
                    }
                    else if (SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.TEMP_1.Value) < SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.TEMPER_ADAT.Value))
                    {
                        desc = Priv.Dispaccio.Instance.GetTranslation("txt_256"); //temeratura underthreshold
                    }
                    else
                    {
                        desc = Priv.Dispaccio.Instance.GetTranslation("txt_257"); //not stable
                    }

                }
                else if (SELTEFENConvert.ToInt32(Value) == 2)
                {
                    desc = Priv.Dispaccio.Instance.GetTranslation("txt_253");
                }
                else
                {
                    desc = Priv.Dispaccio.Instance.GetTranslation("txt_252");
                }

                return desc;
            }
            // Assignments are ignored, so the description always comes from the getter.
            set
            {
                //niente: è readonly
            }
        }

        /// <summary>
        /// Returns RossoAcceso for 1, GialloAcceso for 2, and VerdeAcceso for 0 and any other
        /// value, including -1.
        /// </summary>
        public string Brush
        {
            get
            {
                string brush = string.Empty;

                if (SELTEFENConvert.ToInt32(Value) == 1)
                {
                    brush = "RossoAcceso";
                }
                else if (SELTEFENConvert.ToInt32(Value) == 2)
                {
                    brush = "GialloAcceso";
                }
                else
                {
                    brush = "VerdeAcceso";
                }

                return brush;
            }
        }
    }
}
