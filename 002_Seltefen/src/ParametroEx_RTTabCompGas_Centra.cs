/*
 * Caches the centre pressure of the gas compensation table in ApplicationStatus.TabCompGas_Centra
 * and computes it on first read.
 */
using Seltefen.Common;
using Seltefen.Priv;

namespace Seltefen
{
    public class ParametroEx_RTTabCompGas_Centra : ParametroEx
    {
        public ParametroEx_RTTabCompGas_Centra()
        {
            Description = "Centra";
            ConversionModel = "mBar-Bar";

            // Shall be at the end
            Init();
        }

        public override object Value
        {
            get
            {
                // 0 means "not yet computed", so a found row whose value is 0 causes the scan to
                // run again on the next read.
                if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TabCompGas_Centra == 0)
                {
                    bool found = false;

                    // Centra
                    for (int i = 0; i < 57; i++)
                    {
                        // Rows 0 to 56 are scanned. The first row that has a percentage of 0 and
                        // is visible in the COMP_PRESS_GAS data supplies the value.
                        if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("COMP_PRESS_GAS_PERC_" + i.ToString()).Value) == 0 &&
                            Dispaccio.Instance.ViewModelOneInstance.GetCompDataByName("COMP_PRESS_GAS").RowVisible(i))
                        {
                            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TabCompGas_Centra = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("COMP_PRESS_GAS_VAL_" + i.ToString()).Value);
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        // When no row matches, 1500 is cached.
                        Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TabCompGas_Centra = 1500; // Default
                    }
                }
                return Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TabCompGas_Centra;
            }
            set
            {
                // The setter stores the value directly. Writing 0 makes the next read recompute
                // the value.
                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TabCompGas_Centra = SELTEFENConvert.ToInt32(value);
            }
        }
    }
}
