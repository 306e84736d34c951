/*
 * Supplies the divisor that ParametroEx_ADATMAPVCMPOINTER_EX uses to turn a load reading into a
 * map row: 64 by default, 128 with the turbo mask on.
 */
namespace Seltefen
{

    public class ParametroEx_ADATMAPTOLLVCM_EX : ParametroEx
    {
        #region Constructors and Destructor
        //-Constructors and Destructor --------------	
        public ParametroEx_ADATMAPTOLLVCM_EX()
        {
            ParaNameList.Add(ParametersNameList.ABILTURBO_MASK.ToString());
            ParaNameList.Add(ParametersNameList.PTRLOADVALVETR_MASK.ToString());
            Init();
        }

        protected override void Calculate()
        {
            int result = 64;

            if (Priv.Dispaccio.Instance.ViewModelOneInstance.ABILTURBO_MASK.ValueBool)
            {
                result = 128;
            }
            // Checked after the turbo mask, so PTRLOADVALVETR_MASK wins: with both masks on the
            // result is 64.
            if (Priv.Dispaccio.Instance.ViewModelOneInstance.PTRLOADVALVETR_MASK.ValueBool)
            {
                result = 64;
            }
            ValueInternal = result;
        }

        public override void SetValore(object Key)
        {

        }
        #endregion
    }
}
