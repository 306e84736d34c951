/*
 * Derives a status text and a one-letter background code from VK_MASK, STATO_ALIM, CONTRIB_MASK
 * and several mask parameters of ViewModelOneInstance. Calculate picks a translation key through
 * nested conditions, stores the code in _backgroundColor, and then sets ValueInternal. Brush turns
 * that code into a resource name. Nothing moves away from the default text unless VK_MASK is set.
 */
using Seltefen.Common;
using Seltefen.Priv;

namespace Seltefen
{
    public class ParametroEx_KeyStatus : ParametroEx
    {
        /// <summary>
        /// Holds "b", "g" or empty. Only Calculate writes it and only Brush reads it, so both must
        /// agree on these codes.
        /// </summary>
        private string _backgroundColor = string.Empty;

        public ParametroEx_KeyStatus()
        {
            Description = "txt_370";

            ParaNameList.Add(ParametersNameList.VK_MASK.ToString());
            ParaNameList.Add(ParametersNameList.STATO_ALIM.ToString());
            ParaNameList.Add(ParametersNameList.MINPWR_MASK.ToString());
            ParaNameList.Add(ParametersNameList.MAXPWR_MASK.ToString());
            ParaNameList.Add(ParametersNameList.MINTEMPER_MASK.ToString());
            ParaNameList.Add(ParametersNameList.MAXDUTY_MASK.ToString());
            ParaNameList.Add(ParametersNameList.CONTRIB_MASK.ToString());
            ParaNameList.Add(ParametersNameList.MON_FINE_GAS_MASK.ToString());
            ParaNameList.Add(ParametersNameList.C_OFF_MASK.ToString());
            ParaNameList.Add(ParametersNameList.MAPP_CNTR_ENTER.ToString());

            Init();
        }

        protected override void Calculate()
        {
            // These defaults stay when VK_MASK is false: the par_003 text and an empty code.
            // Resetting the code means Brush falls back to DefaultLabelBG and no color from an
            // earlier calculation survives.
            string newValue = Dispaccio.Instance.GetTranslation("par_003");
            _backgroundColor = string.Empty;
            if (Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool)
            {
                Parametro parStatoAlim = Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM;
                Parametro parMinpwr_mask = Dispaccio.Instance.ViewModelOneInstance.MINPWR_MASK;
                Parametro parMaxpwr_mask = Dispaccio.Instance.ViewModelOneInstance.MAXPWR_MASK;
                Parametro parMintemper_mask = Dispaccio.Instance.ViewModelOneInstance.MINTEMPER_MASK;
                Parametro parMaxduty_mask = Dispaccio.Instance.ViewModelOneInstance.MAXDUTY_MASK;
                Parametro parCMask = Dispaccio.Instance.ViewModelOneInstance.C_OFF_MASK;
                Parametro parPeriod = Dispaccio.Instance.ViewModelOneInstance.PERIOD_GM;

                // This branch is entered when STATO_ALIM is 0 or any of MINPWR_MASK, MAXPWR_MASK,
                // MINTEMPER_MASK or MAXDUTY_MASK is set. With STATO_ALIM nonzero and all four
                // clear, the else branch gives txt_088 with code "g".
                if (SELTEFENConvert.ToInt32(parStatoAlim.Value) == 0 || parMinpwr_mask.ValueBool || parMaxpwr_mask.ValueBool ||
                    parMintemper_mask.ValueBool || parMaxduty_mask.ValueBool)
                {
                    if (Dispaccio.Instance.ViewModelOneInstance.CONTRIB_MASK.ValueBool)
                    {
                        // Exist is tested before ValueBool for both ABILMAPCNTR and
                        // MAPP_CNTR_ENTER. A missing or false ABILMAPCNTR gives parEx_002 with no
                        // color.
                        if (Dispaccio.Instance.ViewModelOneInstance.ABILMAPCNTR.Exist && Dispaccio.Instance.ViewModelOneInstance.ABILMAPCNTR.ValueBool)
                        {
                            if (Dispaccio.Instance.ViewModelOneInstance.MAPP_CNTR_ENTER.Exist &&
                                Dispaccio.Instance.ViewModelOneInstance.MAPP_CNTR_ENTER.ValueBool)
                            {
                                newValue = Dispaccio.Instance.GetTranslation("txt_302");
                            }
                            else
                            {
                                newValue = Dispaccio.Instance.GetTranslation("txt_088");
                                _backgroundColor = "g";
                            }
                        }
                        else
                        {
                            newValue = Dispaccio.Instance.GetTranslation("parEx_002");
                        }
                    }
                    else
                    {
                        bool reducedShown = false;
                        // A set mask gives txt_088 wrapped in dots with code "g", but only for the
                        // two distribution codes compared here. If the branch was reached only
                        // because STATO_ALIM is 0, all four masks are clear, so reducedShown stays
                        // false. That case gets txt_094 with "b", as every other distribution
                        // does.
                        if (Dispaccio.Instance.DistributionInUse.CodDistribution == "21TOMASETTOTA200_H" || Dispaccio.Instance.DistributionInUse.CodDistribution == "27ENSIDA_H")
                        {
                            if (parMinpwr_mask.ValueBool || parMaxpwr_mask.ValueBool
                                    || parMintemper_mask.ValueBool || parMaxduty_mask.ValueBool)
                            {
                                newValue = "." + Dispaccio.Instance.GetTranslation("txt_088") + ".";
                                _backgroundColor = "g";
                                reducedShown = true;
                            }
                        }
                        if (!reducedShown)
                        {
                            newValue = Dispaccio.Instance.GetTranslation("txt_094");
                            _backgroundColor = "b";
                        }
                    }
                }
                else
                {
                    newValue = Dispaccio.Instance.GetTranslation("txt_088");
                    _backgroundColor = "g";
                }

                // This runs last, so it replaces the text of any branch above but keeps the
                // _backgroundColor already chosen.
                if (parCMask.ValueBool && parPeriod.ValueDouble != 0)
                {
                    newValue = Dispaccio.Instance.GetTranslation("txt_529");
                }
            }

            // This is called only after _backgroundColor is final, so a color refresh it triggers
            // sees this calculation's code.
            ForceUpdateColors();

            ValueInternal = newValue;
        }


        /// <summary>
        /// Code "b" gives RossoLight and "g" gives VerdeLight; an empty or any other code gives
        /// DefaultLabelBG.
        /// </summary>
        public string Brush
        {
            get
            {
                if(_backgroundColor == "b")
                    return "RossoLight";
                if (_backgroundColor == "g")
                    return "VerdeLight";

                return "DefaultLabelBG";
            }
        }
    }
}
