/*
 * Classifies the adaptive-map system into one EnumSimpleADAT_TYPE state from three enable masks,
 * the client-tune mask and the contents of the offset and adaptivity maps. Brush turns that state
 * into a colour name. Calculate tests the masks in order: all off gives SADISAB, only
 * ABILACQ_MAP_MASK on gives SAFREEZ, and all three on goes on to the tune and map checks. Any
 * other mix gives SADINAM. Brush yields green for SADINAM, yellow for SAFREEZ and transparent for
 * every other state.
 */
using Seltefen.Models;
using System.Linq;

namespace Seltefen
{
    public class ParametroEx_ADATMAPENABLED_EX : ParametroEx
    {
        #region Constructors and Destructor
        //-Constructors and Destructor --------------	
        public ParametroEx_ADATMAPENABLED_EX()
        {
            ParaNameList.Add(ParametersNameList.ABILACQ_MAP_MASK.ToString());
            ParaNameList.Add(ParametersNameList.MAP_MODE_MASK.ToString());
            ParaNameList.Add(ParametersNameList.MON_ACQ_MAP_MASK.ToString());
            ParaNameList.Add(ParametersNameList.CLIENT_TUNE_MASK.ToString());

            Init();
        }
        #endregion

        #region Public methods & properties
        protected override void Calculate()
        {
            var result = EnumSimpleADAT_TYPE.SAUNKNO;

            // Only three mask combinations are tested explicitly. For example, ABILACQ and
            // MAP_MODE on with MON_ACQ off matches none of them and falls to the final else as
            // SADINAM.
            if (Priv.Dispaccio.Instance.ViewModelOneInstance.ABILACQ_MAP_MASK.ValueBool == false
                && Priv.Dispaccio.Instance.ViewModelOneInstance.MAP_MODE_MASK.ValueBool == false
                && Priv.Dispaccio.Instance.ViewModelOneInstance.MON_ACQ_MAP_MASK.ValueBool == false
                )
            {
                // Sistema disabilitato
                result = EnumSimpleADAT_TYPE.SADISAB;
            }
            else if (Priv.Dispaccio.Instance.ViewModelOneInstance.ABILACQ_MAP_MASK.ValueBool == true
                     && Priv.Dispaccio.Instance.ViewModelOneInstance.MAP_MODE_MASK.ValueBool == false
                     && Priv.Dispaccio.Instance.ViewModelOneInstance.MON_ACQ_MAP_MASK.ValueBool == false)
            {
                // Il sistema base è abilitato ma non è abilitato sulla centralina e non attivabile da cloud
                result = EnumSimpleADAT_TYPE.SAFREEZ;
            }
            else if (Priv.Dispaccio.Instance.ViewModelOneInstance.ABILACQ_MAP_MASK.ValueBool == true
                     && Priv.Dispaccio.Instance.ViewModelOneInstance.MAP_MODE_MASK.ValueBool == true
                     && Priv.Dispaccio.Instance.ViewModelOneInstance.MON_ACQ_MAP_MASK.ValueBool == true
                    )
            {
                // SAFREEZ Solo ET
                if (Priv.Dispaccio.Instance.ViewModelOneInstance.CLIENT_TUNE_MASK.ValueBool)
                {
                    // CLIENT_TUNE_MASK settles the result as SAFREEZ before any map is looked up.
                    result = EnumSimpleADAT_TYPE.SAFREEZ;
                }
                else
                {
                    // Within the all-enabled case, SADINAM results only when both the offset and
                    // the adaptivity map are empty or zero; content in either one gives SAFREEZ.
                    var offsetMap = Priv.Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == EnumMapType.Offset);
                    var adaptMap = Priv.Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == EnumMapType.Adaptivity);

                    if (offsetMap.IsEmptyOrZero())
                    {
                        // Base senza Offset
                        if (adaptMap.IsEmptyOrZero())
                        {
                            // Base senza Adaptivity
                            result = EnumSimpleADAT_TYPE.SADINAM;
                        }
                        else
                        {
                            // Base senza Offset ma con adaptivity
                            result = EnumSimpleADAT_TYPE.SAFREEZ;
                        }

                    }
                    else
                    {
                        // Base completo
                        result = EnumSimpleADAT_TYPE.SAFREEZ;
                    }
                }

            }
            else
            {
                // Il sistema avanzato è disabilitato attivo
                result = EnumSimpleADAT_TYPE.SADINAM;
            }

            ValueInternal = result;
        }

        /// <summary>
        /// Writes are ignored; the state comes only from Calculate.
        /// </summary>
        public override void SetValore(object Key)
        {

        }

        /// <summary>
        /// Returns a name string rather than a brush object; SADISAB and SAUNKNO both fall through
        /// to Transparent.
        /// </summary>
        public string Brush
        {
            get
            {
                var value = Value;
                if ((EnumSimpleADAT_TYPE)value == EnumSimpleADAT_TYPE.SADINAM)
                    return "VerdeAcceso";
                if ((EnumSimpleADAT_TYPE)value == EnumSimpleADAT_TYPE.SAFREEZ)
                    return "GialloAcceso";
                return "Transparent";
            }
        }
        #endregion


    }
}
