/*
 * Provides an autotune button labelled with the txt_247 and txt_418 translations. It is visible at
 * AUTOTUNESTEP 1500 only while MAT_RETTA_MASK is false, and never when the distribution code
 * contains 50KGMBR. MAT_RETTA_MASK is the one parameter name it registers.
 */
using Seltefen.Common;
using Seltefen.Priv;
using System;
namespace Seltefen
{
    public class ParametroEx_AUTOTUNEBTNWIZMAP : ParametroEx
    {
        public ParametroEx_AUTOTUNEBTNWIZMAP()
        {
            this.ParaNameList.Add(ParametersNameList.MAT_RETTA_MASK.ToString());
            this.Init();
        }
        public override String Description
        {
            get
            {
                return Dispaccio.Instance.GetTranslation("txt_247") + " " + Dispaccio.Instance.GetTranslation("txt_418");
            }
        }
        public override Boolean Visible
        {
            get
            {
                Boolean vis = false;
                if (Dispaccio.Instance.ViewModelOneInstance.MAT_RETTA_MASK.ValueBool == false && SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value) == 1500 )
                {
                    vis = true;
                }
                // Runs after the step test and overrides it.
                if(Dispaccio.Instance.DistributionInUse.CodDistribution.Contains("50KGMBR"))
                {
                    vis = false;
                }
                return vis;
            }
        }
    }
}
