/*
 * Provides the always-visible autotune Start button labelled with txt_416. It is enabled only
 * while AUTOTUNESTEP is 0, the one step at which ParametroEx_AUTOTUNEBTNCANCEL is disabled.
 */
using Seltefen.Priv;
using System;
namespace Seltefen
{
    public class ParametroEx_AUTOTUNEBTNSTART : ParametroEx
    {
        public ParametroEx_AUTOTUNEBTNSTART()
        {
            this.Init();
        }
        public override String Description
        {
            get
            {
                return Dispaccio.Instance.GetTranslation("txt_416");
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
                return (Int32)Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value == 0;
            }
        }
    }
}
