/*
 * Provides the autotune Skip button labelled with txt_417. Visible and Enabled apply the same
 * rule, so the button is either shown and usable or hidden. Both are true only at AUTOTUNESTEP
 * 700, 701, 1600, 1601, 1800 or 1801.
 */
using Seltefen.Priv;
using System;
namespace Seltefen
{
    public class ParametroEx_AUTOTUNEBTNSKIP : ParametroEx
    {
        public ParametroEx_AUTOTUNEBTNSKIP()
        {
            this.Init();
        }
        public override String Description
        {
            get
            {
                return Dispaccio.Instance.GetTranslation("txt_417");
            }
        }

        public override Boolean Visible
        {
            get
            {
                Int32 step = (Int32) Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value;
                if(step==700 || step == 701 || step == 1600 || step == 1601 || step == 1800 || step == 1801)
                {
                    return true;
                }
                return false;
            }
        }

        public override Boolean Enabled
        {
            get
            {
                Int32 step = (Int32) Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value;
                // This list matches the one in Visible; a step added to only one of them would
                // show a disabled button or enable a hidden one.
                if (step == 700 || step == 701 || step == 1600 || step == 1601 || step == 1800 || step == 1801)
                {
                    return true;
                }
                return false;
            }
        }        
    }
}
