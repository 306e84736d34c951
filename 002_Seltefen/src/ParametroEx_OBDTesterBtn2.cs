/*
 * Declares an OBD tester button with Description txt_140. It is enabled only while OBD_MASK is set
 * and STATO_COM equals 0. Its constructor registers no parameter names, unlike Btn3 to Btn6.
 */
using Seltefen.Common;
using Seltefen.Priv;
using System;
namespace Seltefen
{
    public class ParametroEx_OBDTesterBtn2 : ParametroEx
    {

        public ParametroEx_OBDTesterBtn2()
        {
            this.Description = "txt_140";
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
