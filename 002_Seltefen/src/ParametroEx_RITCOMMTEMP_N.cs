namespace Seltefen
{
    /// <summary>
    /// Temperatura n (0..7) della tabella di ritardo commutazione: RIT_COMM_TEMP_n, con le opzioni
    /// del Parametro.
    /// </summary>
    public class ParametroEx_RITCOMMTEMP_N : ParametroEx
    {
        int Nc;

        public ParametroEx_RITCOMMTEMP_N(int n)
        {
            Nc = n;
            ParaNameList.Add("RIT_COMM_TEMP_" + Nc.ToString());
            Init();
            SetOptions();
        }
    }
}
