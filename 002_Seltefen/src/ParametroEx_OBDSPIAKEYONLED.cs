/*
 * Gives an indicator value for the key-on erase: 0 by default, 2 once an erase has been sent, and
 * 1 once it has also been carried out. The indicator is visible only when the ABILERASEKEYON_MASK
 * parameter exists.
 */
using Seltefen.Common;
using Seltefen.Priv;
namespace Seltefen
{
    public class ParametroEx_OBDSPIAKEYONLED : ParametroEx
    {
        #region Constructors
        public ParametroEx_OBDSPIAKEYONLED()
        {
            ParaNameList.Add(ParametersNameList.OBD_NUM_ECU.ToString());
            ParaNameList.Add(ParametersNameList.OBD_MASK.ToString());
            ParaNameList.Add(ParametersNameList.ABILERASEKEYON_MASK.ToString());
            ParaNameList.Add(ParametersNameList.ERASEINVIATA_MASK.ToString());
            ParaNameList.Add(ParametersNameList.ERASEESEGUITA_MASK.ToString());
            Init();
        }
        #endregion Constructors

        public override double ValueDouble
        {
            get
            {
                double result = 0;
                // All four conditions must hold, or the result stays 0. For example, ECU count 1,
                // OBD_MASK and ABILERASEKEYON_MASK on, ERASEINVIATA_MASK on and ERASEESEGUITA_MASK
                // off give 2.
                if(SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OBD_NUM_ECU.Value) > 0 &&
                    Dispaccio.Instance.ViewModelOneInstance.OBD_MASK.ValueBool &&
                    Dispaccio.Instance.ViewModelOneInstance.ABILERASEKEYON_MASK.ValueBool &&
                    Dispaccio.Instance.ViewModelOneInstance.ERASEINVIATA_MASK.ValueBool)
                {
                    if (Dispaccio.Instance.ViewModelOneInstance.ERASEESEGUITA_MASK.ValueBool)
                        result = 1;
                    else
                        result = 2;
                    
                }
                return result;
            }
        }

        public override bool Visible
        {
            get
            {
                return Dispaccio.Instance.ViewModelOneInstance.ABILERASEKEYON_MASK.Exist;
            }
        }
    }
}
