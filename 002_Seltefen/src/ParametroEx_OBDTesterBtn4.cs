/*
 * Declares an OBD tester button with Description txt_399. It is usable only when OBD_MASK is set
 * and STATO_COM is 0. STATO_COM and OBD_MASK are registered in ParaNameList ahead of Init.
 */
using Seltefen.Common;
using Seltefen.Priv;
using System;
namespace Seltefen
{
    public class ParametroEx_OBDTesterBtn4 : ParametroEx
    {
        public ParametroEx_OBDTesterBtn4()
        {
            this.Description = "txt_399";
            this.ParaNameList.Add(ParametersNameList.STATO_COM.ToString());
            this.ParaNameList.Add(ParametersNameList.OBD_MASK.ToString());
            this.Init();
        }
        public override Boolean Enabled
        {
            get
            {
                return Dispaccio.Instance.ViewModelOneInstance.OBD_MASK.ValueBool && SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.STATO_COM.Value) == 0;
            }
        }
    }
}
