/*
 * Supplies the centre value of the gas compensation table and caches it in
 * ApplicationStatus.TabCompGas_Centra, so every reader sees the same number.
 */
using Seltefen.Priv;

namespace Seltefen
{
    public class ParametroEx_RTTabCompGas_Centra : ParametroEx
    {
        public ParametroEx_RTTabCompGas_Centra()
        {
            Description = "Centra";
            ConversionModel = "mBar-Bar";
            Init();
        }

        public override object Value
        {
            get
            {
                var appStatus = Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus;
                // Zero means not yet set. Rows 0-56 are searched for the first visible row with a
                // zero COMP_PRESS_GAS_PERC, and that row's COMP_PRESS_GAS_VAL is cached. If no row
                // matches, 1500 is used.
                if (appStatus.TabCompGas_Centra == 0)
                {
                    var UltimoIndice = false;
                    for (int i = 0; i < 57; i++)
                    {
                        if (Seltefen.Common.SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("COMP_PRESS_GAS_PERC_" + i.ToString()).Value) == 0 &&
                            Dispaccio.Instance.ViewModelOneInstance.GetCompDataByName("COMP_PRESS_GAS").RowVisible(i))
                        {
                            appStatus.TabCompGas_Centra = Seltefen.Common.SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("COMP_PRESS_GAS_VAL_" + i.ToString()).Value);
                            UltimoIndice = true;
                            break;
                        }
                    }

                    if (!UltimoIndice)
                    {
                        appStatus.TabCompGas_Centra = 1500;
                    }
                }

                // Once cached, the value is returned without searching again. Storing 0 through
                // the setter makes the next read search again.
                return appStatus.TabCompGas_Centra;
            }

            set
            {
                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TabCompGas_Centra = Common.SELTEFENConvert.ToInt32(value);
            }
        }
    }
}
