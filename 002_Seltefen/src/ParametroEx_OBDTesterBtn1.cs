/*
 * Declares an OBD tester button whose Description is the string txt_397.
 */
using Seltefen.Priv;

namespace Seltefen
{
    public class ParametroEx_OBDTesterBtn1 : ParametroEx
    {

        public ParametroEx_OBDTesterBtn1()
        {
            this.Description = "txt_397";
            this.Init();
        }
    }
}
