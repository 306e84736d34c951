using Seltefen.Common;
using Seltefen.Priv;

namespace Seltefen
{
    /// <summary>
    /// Spia dell'apprendimento a benzina: ValueDouble vale 1 mentre la mappa di adattivita' si
    /// acquisisce (DUR_MAP_ACQ_MASK) con alimentazione a benzina (STATO_ALIM 0), altrimenti 0.
    /// </summary>
    public class ParametroEx_ADAPTIVITYLEDBENZ_EX : ParametroEx
    {
        public ParametroEx_ADAPTIVITYLEDBENZ_EX() : base()
        {
            ParaNameList.Add("DUR_MAP_ACQ_MASK");
            ParaNameList.Add(ParametersNameList.STATO_ALIM.ToString());
            Init();
        }

        public override double ValueDouble
        {
            get
            {
                double ret = 0;
                if (Dispaccio.Instance.ViewModelOneInstance.DUR_MAP_ACQ_MASK.ValueBool &&
                    SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.Value) == (int)EnumStatoAlim.STATO_ALIM_NORMBENZ)
                {
                    ret = 1;
                }
                return ret;
            }
        }
    }
}
