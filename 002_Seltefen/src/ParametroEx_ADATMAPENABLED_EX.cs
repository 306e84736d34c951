/*
 * Classifies map adaptivity as SADISAB, SAFREEZ or SADINAM. The inputs are three acquisition
 * masks, CLIENT_TUNE_MASK and, in one case, the contents of two stored maps. The value is
 * read-only: SetValore ignores selections, and Brush turns the state into a colour name.
 */
using System;
using System.Linq;
using System.Windows.Media;
using Seltefen.Priv;

namespace Seltefen
{
    /// <summary>
    /// Classe per la gestione del valore ADATMAPENABLED_EX
    /// </summary>
    public class ParametroEx_ADATMAPENABLED_EX : ParametroEx
    {
        public ParametroEx_ADATMAPENABLED_EX() : base()
        {
            // Parametri letti dalla centralina
            ParaNameList.Add("ABILACQ_MAP_MASK");
            ParaNameList.Add("MAP_MODE_MASK");
            ParaNameList.Add("MON_ACQ_MAP_MASK");
            ParaNameList.Add("CLIENT_TUNE_MASK");

            Init();
        }

        protected override void Calculate()
        {
            EnumSimpleADAT_TYPE ValueCalc = EnumSimpleADAT_TYPE.SAUNKNO;
            // The branches test ABILACQ_MAP_MASK, MAP_MODE_MASK and MON_ACQ_MAP_MASK. All clear
            // gives SADISAB, and ABILACQ_MAP_MASK alone gives SAFREEZ. All set depends on client
            // tune and the maps, and any other mix falls through to the final SADINAM.
            if (!Dispaccio.Instance.ViewModelOneInstance.ABILACQ_MAP_MASK.ValueBool && !Dispaccio.Instance.ViewModelOneInstance.MAP_MODE_MASK.ValueBool && !Dispaccio.Instance.ViewModelOneInstance.MON_ACQ_MAP_MASK.ValueBool)
            {
                ValueCalc = EnumSimpleADAT_TYPE.SADISAB;
            }
            else if (Dispaccio.Instance.ViewModelOneInstance.ABILACQ_MAP_MASK.ValueBool && !Dispaccio.Instance.ViewModelOneInstance.MAP_MODE_MASK.ValueBool && !Dispaccio.Instance.ViewModelOneInstance.MON_ACQ_MAP_MASK.ValueBool)
            {
                ValueCalc = EnumSimpleADAT_TYPE.SAFREEZ;
            }
            else if (Dispaccio.Instance.ViewModelOneInstance.ABILACQ_MAP_MASK.ValueBool && Dispaccio.Instance.ViewModelOneInstance.MAP_MODE_MASK.ValueBool && Dispaccio.Instance.ViewModelOneInstance.MON_ACQ_MAP_MASK.ValueBool)
            {
                if (Dispaccio.Instance.ViewModelOneInstance.CLIENT_TUNE_MASK.ValueBool == true)
                {
                    ValueCalc = EnumSimpleADAT_TYPE.SAFREEZ;
                }
                else
                {
                    // With all masks set and client tune off, the state is SADINAM only when both
                    // the AdaptMapRis and AdaptMapIsto maps are empty or zero. Either one holding
                    // data gives SAFREEZ.
                    if (Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (int)EnumMapType.AdaptMapRis).IsEmptyOrZero() && Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (int)EnumMapType.AdaptMapIsto).IsEmptyOrZero())
                        ValueCalc = EnumSimpleADAT_TYPE.SADINAM;
                    else
                        ValueCalc = EnumSimpleADAT_TYPE.SAFREEZ;
                }
            }
            else
            {
                ValueCalc = EnumSimpleADAT_TYPE.SADINAM;
            }

            ValueInternal = ValueCalc;
        }

        /// <summary>
        /// Empty override: a selection from the UI changes nothing, and the value only follows the
        /// masks.
        /// </summary>
        public override void SetValore(Object Key)
        {
        }

        public string Brush
        {
            get
            {
                object ValPar = Value;
                // SADINAM shows green and SAFREEZ yellow. SADISAB and SAUNKNO get the Transparent
                // key.
                if ((EnumSimpleADAT_TYPE)ValPar == EnumSimpleADAT_TYPE.SADINAM)
                    return "VerdeAcceso";
                else if ((EnumSimpleADAT_TYPE)ValPar == EnumSimpleADAT_TYPE.SAFREEZ)
                    return "GialloAcceso";

                return "Transparent";
            }
        }
    }
}
