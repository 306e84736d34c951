/*
 * Keeps PARTEMERGREMAIN from going above PARTEMERGRIF. Each recalculation compares the two and,
 * when needed, writes the PARTEMERGRIF value into PARTEMERGREMAIN.
 */
using Seltefen.Common;
using Seltefen.Priv;

namespace Seltefen
{
    public class ParametroEx_PARTEMERGREMAIN_EX : ParametroEx
    {
        public ParametroEx_PARTEMERGREMAIN_EX()
            : base()
        {
            ParaNameList.Add("PARTEMERGREMAIN");
            ParaNameList.Add("PARTEMERGRIF");
             Init();

        }

         
        protected override void Calculate()
        {
            // Only a larger remainder is corrected: 7 against 5 writes 5, while 5 against 7 writes
            // nothing. ValueInternal is not set here.
            if (Dispaccio.Instance.ViewModelOneInstance.PARTEMERGREMAIN.ValueDouble > Dispaccio.Instance.ViewModelOneInstance.PARTEMERGRIF.ValueDouble)
            {
                Seltefen.Priv.Dispaccio.Instance.Plist.Add("PARTEMERGREMAIN",Dispaccio.Instance.ViewModelOneInstance.PARTEMERGRIF.Value);
                Seltefen.Priv.Dispaccio.Instance.Plist.Execute();
            }
            
        }
    }
}
