/*
 * Declares a ParametroEx that watches PTRLOADVALVETR_MASK and VALVETRONI_MASK and adds nothing
 * beyond the base class after Init.
 */
using Seltefen.Common;
namespace Seltefen
{
    public class ParametroEx_OBDREADLOADENGINE : ParametroEx
    {
        #region Constructors
        public ParametroEx_OBDREADLOADENGINE()
        {
            ParaNameList.Add(ParametersNameList.PTRLOADVALVETR_MASK.ToString());
            ParaNameList.Add(ParametersNameList.VALVETRONI_MASK.ToString());

            Init();
        }
        #endregion Constructors
    }
}
