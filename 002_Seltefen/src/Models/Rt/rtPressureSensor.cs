namespace Seltefen.Models.Rt
{
    /// <summary>
    /// Two-point calibration of a pressure sensor (MAP or gas pressure). The raw reading is taken
    /// at the low and at the high reference pressure (ADCLow, ADCHigh); CalculateMQ turns them
    /// into the pair the unit scales its readings with: Q is the reading at the low reference and
    /// M the span of readings between the two references.
    /// </summary>
    public class rtPressureSensor
    {
        public int ADCLow { get; set; }

        public int ADCHigh { get; set; }

        public int M { get; private set; }

        public int Q { get; private set; }

        /// <summary>
        /// Both readings must have been taken; with ADCHigh below ADCLow, M comes out negative.
        /// </summary>
        public void CalculateMQ()
        {
            Q = ADCLow;
            M = ADCHigh - ADCLow;
        }
    }
}
