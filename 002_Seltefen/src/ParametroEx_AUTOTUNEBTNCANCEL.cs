/*
 * Provides the autotune Cancel button, always visible and labelled with the btn_cancel
 * translation. It is enabled at every AUTOTUNESTEP except 0 and 1600. At step 0
 * ParametroEx_AUTOTUNEBTNSTART is enabled instead, and at 1600 ParametroEx_AUTOTUNEBTNSKIP is.
 */
using Seltefen.Priv;
using System;
namespace Seltefen
{
    public class ParametroEx_AUTOTUNEBTNCANCEL : ParametroEx
    {
        public ParametroEx_AUTOTUNEBTNCANCEL()
        {
            this.Init();
        }
        public override String Description
        {
            get
            {
                return Dispaccio.Instance.GetTranslation("btn_cancel");
            }
        }
        public override Boolean Visible
        {
            get
            {
                return true;
            }
        }
        public override Boolean Enabled
        {
            get
            {
                Boolean en = true;
                Int32 step = (Int32) Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value;
                if (step == 0 || step == 1600 )
                {
                    en = false;
                }
                return en;
            }
        }
    }
}
