/*
 * Provides an autotune button whose label joins the txt_249 and txt_418 translations. It is
 * visible only at AUTOTUNESTEP 1500, the same step that can show ParametroEx_AUTOTUNEBTNWIZMAP.
 */
using Seltefen.Common;
using Seltefen.Priv;
using System;
namespace Seltefen
{
    public class ParametroEx_AUTOTUNEBTNCUSTOMERMAP : ParametroEx
    {
        public ParametroEx_AUTOTUNEBTNCUSTOMERMAP()
        {
            this.Init();
        }
        public override String Description
        {
            get
            {
                return Dispaccio.Instance.GetTranslation("txt_249") + " " + Dispaccio.Instance.GetTranslation("txt_418");
            }
        }
        public override Boolean Visible
        {
            get
            {
                Boolean vis = false;
                if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value) == 1500)
                {
                    vis = true;
                }
                // The distribution check runs last and overrides the step check, so any
                // distribution code containing 50KGMBR hides the button.
                if(Dispaccio.Instance.DistributionInUse.CodDistribution.Contains("50KGMBR"))
                {
                    vis = false;
                }
                return vis;
            }
        }
    }
}
