/*
 * Builds a multi-line text that starts with a translated heading. While OBD_MASK is set, it adds
 * the ECU count, the selected OBD_TIPO_INIT entry and the ECU address, one per line. Otherwise
 * only "---" follows the heading, and the four watched names cover every parameter read here.
 */
using Seltefen.Common;
using Seltefen.Priv;
using System;

namespace Seltefen
{
    public class ParametroEx_ADAPTIVITYOBDINFO :
        ParametroEx
    {
        #region Constructors
        public ParametroEx_ADAPTIVITYOBDINFO()
        {
            ParaNameList.Add(ParametersNameList.OBD_NUM_ECU.ToString());
            ParaNameList.Add(ParametersNameList.OBD_TIPO_INIT.ToString());
            ParaNameList.Add(ParametersNameList.OBD_ECU_ADR.ToString());
            ParaNameList.Add(ParametersNameList.OBD_MASK.ToString());
            Init();
        }
        #endregion Constructors

        public override string Description
        {
            get
            {
                string strout = Dispaccio.Instance.GetTranslation("txt_366") + Environment.NewLine;

                if (Dispaccio.Instance.ViewModelOneInstance.OBD_MASK.ValueBool)
                {
                    strout += Dispaccio.Instance.GetTranslation("txt_367") + " " + SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBD_NUM_ECU.Value).ToString() + Environment.NewLine;
                    // Appends the nested Value of the entry currently selected in OBD_TIPO_INIT,
                    // not a converted number.
                    strout += Dispaccio.Instance.GetTranslation("txt_368") + " " + Dispaccio.Instance.ViewModelOneInstance.OBD_TIPO_INIT.SelectedValue.Value.Value + Environment.NewLine;
                    // The address is printed as eight uppercase hex digits with no trailing
                    // newline; for example, 255 becomes 000000FF.
                    strout += Dispaccio.Instance.GetTranslation("txt_369") + " " + SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBD_ECU_ADR.Value).ToString("X8");
                }
                else
                {
                    // With OBD_MASK off, the result is exactly two lines: the heading and "---".
                    strout += "---";
                }

                return strout;
            }
        }
    }
}
