using System.Collections.Generic;
using System.Linq;
using Seltefen.Common;
using Seltefen.Priv;

namespace Seltefen
{
    /// <summary>
    /// Pressione gas media delle ultime letture: PRESS_GAS_ABS se la compensazione usa la pressione
    /// assoluta, altrimenti PRESS_1. Ha la scala di RTTabCompGasCentra_EX, che la riceve con
    /// CompRecalcPressEasy.
    /// </summary>
    public class ParametroEx_RTTabCompGas_Mean : ParametroEx
    {
        /// <summary>
        /// Numero di letture su cui si fa la media.
        /// </summary>
        private const int NumLetture = 10;
        private readonly Queue<double> letture = new Queue<double>();

        public ParametroEx_RTTabCompGas_Mean()
        {
            Description = "Mean";
            ConversionModel = "mBar-Bar";
            ParaNameList.Add(ParametersNameList.PRESS_1.ToString());
            ParaNameList.Add(ParametersNameList.PRESS_GAS_ABS.ToString());
            ParaNameList.Add(ParametersNameList.USE_ABSOLUTE_PRESSURE_COMP.ToString());

            // Shall be at the end
            Init();
        }

        protected override void Calculate()
        {
            double press;
            if (Dispaccio.Instance.ViewModelOneInstance.USE_ABSOLUTE_PRESSURE_COMP.ValueBool)
                press = Dispaccio.Instance.ViewModelOneInstance.PRESS_GAS_ABS.ValueDouble;
            else
                press = Dispaccio.Instance.ViewModelOneInstance.PRESS_1.ValueDouble;

            lock (letture)
            {
                letture.Enqueue(press);
                while (letture.Count > NumLetture)
                    letture.Dequeue();
                ValueInternal = SELTEFENConvert.ToInt32(letture.Average());
            }
        }
    }
}
