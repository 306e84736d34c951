using Seltefen.Common;
using Seltefen.Priv;

namespace Seltefen
{
    /// <summary>
    /// Spia dell'apprendimento a gas: ValueDouble vale 1 mentre la mappa di adattivita' si
    /// acquisisce (DUR_MAP_ACQ_MASK) con alimentazione a gas (STATO_ALIM 3), altrimenti 0.
    /// </summary>
    public class ParametroEx_ADAPTIVITYLEDGAS_EX : ParametroEx
    {
        public ParametroEx_ADAPTIVITYLEDGAS_EX() : base()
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
                    SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.Value) == (int)EnumStatoAlim.STATO_ALIM_NORMGAS)
                {
                    ret = 1;
                }
                return ret;
            }
        }
    }
}
