/*
 * Declares an OBD tester button with Description txt_402. It is enabled whenever OBD_MASK is set;
 * unlike the other tester buttons, it ignores STATO_COM.
 */
using Seltefen.Common;
using Seltefen.Priv;
using System;
namespace Seltefen
{
    public class ParametroEx_OBDTesterBtn7 : ParametroEx
    {
        public ParametroEx_OBDTesterBtn7()
        {
            this.Description = "txt_402";
            this.Init();
        }
        public override Boolean Enabled
        {
            get
            {
                return Dispaccio.Instance.ViewModelOneInstance.OBD_MASK.ValueBool;
            }
        }
    }
}
