/*
 * Rates OBD stability as a code and turns it into a translated message and a color name. Calculate
 * stores 1 when any of OBDC_SLOWE_MASK, OBD_MASK or VK_MASK is off. It stores 2 when those are all
 * on but OBDC_RPMOK_MASK or OBDC_VACOK_MASK is off, and 0 otherwise. Description and Brush read
 * only Value. Description splits code 1 further by which input is missing, and for that it also
 * compares TEMP_1 with TEMPER_ADAT, which Calculate never reads.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;
using Seltefen.Common;
using Seltefen.Priv;

namespace Seltefen
{
    public class ParametroEx_ADAPTIVITYOBDSTABILITY_EX : ParametroEx
    {
        #region Constructors
        
        public ParametroEx_ADAPTIVITYOBDSTABILITY_EX()
        {
            ParaNameList.Add(ParametersNameList.OBDC_SLOWE_MASK.ToString());
            ParaNameList.Add(ParametersNameList.OBD_MASK.ToString());
            ParaNameList.Add(ParametersNameList.VK_MASK.ToString());
            ParaNameList.Add(ParametersNameList.TEMP_1.ToString());
            ParaNameList.Add(ParametersNameList.TEMPER_ADAT.ToString());
            
            ParaNameList.Add(ParametersNameList.OBDC_RPMOK_MASK.ToString());
            ParaNameList.Add(ParametersNameList.OBDC_VACOK_MASK.ToString());
            Init();
            // This is set after Init, so the value starts at -1; Description and Brush treat -1
            // like 0 until Calculate stores a code.
            ValueInternal = -1;

        }
        


        #endregion Constructors

        /// <summary>
        /// Calcola il valore dell'istanza di ParametroEx.
        /// </summary>
        protected override void Calculate()
        {
            // Starting from 0 means a pass where all five masks are on leaves 0.
            ValueInternal = 0;
            if (!Dispaccio.Instance.ViewModelOneInstance.OBDC_SLOWE_MASK.ValueBool ||
                !Dispaccio.Instance.ViewModelOneInstance.OBD_MASK.ValueBool ||
                !Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool)
            {
                ValueInternal = 1;
                // Returning here keeps code 1 from being overwritten by the code 2 check below.
                return;
            }

            if (!Dispaccio.Instance.ViewModelOneInstance.OBDC_RPMOK_MASK.ValueBool ||
                !Dispaccio.Instance.ViewModelOneInstance.OBDC_VACOK_MASK.ValueBool)
            {
                ValueInternal = 2;
            }
        }


        public override string Description
        {
            get
            {
                string result = Dispaccio.Instance.GetTranslation("txt_252");


                // Code 1 is split by priority: OBD_MASK off first, then VK_MASK off, then TEMP_1
                // below TEMPER_ADAT. For example, with both masks on, TEMP_1 40 and TEMPER_ADAT 50
                // give txt_256.
                if (SELTEFENConvert.ToInt32(Value) == 1 )
                {
                    if (!Dispaccio.Instance.ViewModelOneInstance.OBD_MASK.ValueBool)
                    {
                        result = Dispaccio.Instance.GetTranslation("txt_254");
                    }
                    else if (!Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool)
                    {
                        result = Dispaccio.Instance.GetTranslation("txt_255");
                    }
                    else if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.TEMP_1.Value) <
                             SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.TEMPER_ADAT.Value))
                    {
                        result = Dispaccio.Instance.GetTranslation("txt_256");
                    }
                    else
                    {
                        // This branch is reached when both masks are on and TEMP_1 is not below
                        // TEMPER_ADAT, which includes the case where only OBDC_SLOWE_MASK is off.
                        result = Dispaccio.Instance.GetTranslation("txt_257");
                    }
                }
                else if (SELTEFENConvert.ToInt32(Value) == 2)
                {
                    result = Dispaccio.Instance.GetTranslation("txt_253");
                }

                return result;
            }

            set
            {
                // Non necessario. Fuorviante!
            }

        }

        public string Brush
        {
            get
            {
                string cl = "VerdeAcceso";
                // Code 1 maps to RossoAcceso and 2 to GialloAcceso; any other value, including 0
                // and the initial -1, stays VerdeAcceso.
                if (SELTEFENConvert.ToInt32(Value) == 1)
                {
                        cl = "RossoAcceso";
                }
                else if (SELTEFENConvert.ToInt32(Value) == 2)
                {
                        cl = "GialloAcceso";
                }
                return cl;
            }
        }

    }

}
