using Seltefen.Common;
using Seltefen.Priv;

namespace Seltefen
{
    /// <summary>
    /// Tempo di iniezione benzina: media di TIME_ON_INJ_Nx sui cilindri con iniettore attivo,
    /// "---" a motore spento o senza VK_MASK. ValueBool e Brush segnalano un tempo basso, come per
    /// ParametroEx_TjGas.
    /// </summary>
    public class ParametroEx_TjBen : ParametroEx
    {
        private bool red = false;

        public ParametroEx_TjBen() : base()
        {
            Description = "parEx_005";
            ConversionModel = "milli-intero2";

            ParaNameList.Add("N_CIL");
            ParaNameList.Add("VK_MASK");
            ParaNameList.Add("TIME_ON_INJ_N0");
            ParaNameList.Add("TIME_ON_INJ_N1");
            ParaNameList.Add("TIME_ON_INJ_N2");
            ParaNameList.Add("TIME_ON_INJ_N3");
            ParaNameList.Add("TIME_ON_INJ_N4");
            ParaNameList.Add("TIME_ON_INJ_N5");
            ParaNameList.Add("TIME_ON_INJ_N6");
            ParaNameList.Add("TIME_ON_INJ_N7");
            ParaNameList.Add("STATO_ALIM");
            Init();
        }

        protected override void Calculate()
        {
            if (Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool == true || (int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= 30)
            {
                double val = 0;
                int count = 0;
                //Media del tj benzina di tutti i cilindri con iniezione abilitata
                for (int j = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.N_CIL.Value), i = 0; i < j && i < 8; ++i)
                {
                    if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName($"INJ_STATUS_N{i}").Value) > 0)
                    {
                        // ParaNameList[i + 2] is TIME_ON_INJ_N{i}, after N_CIL and VK_MASK.
                        val += SELTEFENConvert.ToDouble(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(this.ParaNameList[i + 2]).Value);
                        ++count;
                    }
                }
                if (count > 0)
                {
                    val /= count;
                }
                this.red = (val > 0 && val <= Dispaccio.Instance.ViewModelOneInstance.MINON_INJ_GAS.ValueDouble);
                ValueInternal = val;
            }
            else
            {
                this.red = false;
                ValueInternal = "---";
            }
        }

        /// <summary>
        /// Il segnale di tempo basso; le scritture sono ignorate.
        /// </summary>
        public override bool ValueBool
        {
            get => red;
            set { }
        }

        public string Brush
        {
            get
            {
                string returnValue = "DefaultCockpitBG";

                if (red == true)
                {
                    returnValue = "RossoAcceso";
                }

                return returnValue;
            }
        }
    }
}
