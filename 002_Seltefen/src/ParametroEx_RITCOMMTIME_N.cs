namespace Seltefen
{
    /// <summary>
    /// Tempo n (0..7) della tabella di ritardo commutazione: RIT_COMM_TIME_n, con le opzioni del
    /// Parametro. ParametroEx_RITCOMMTIMESAME li mostra tutti e otto insieme.
    /// </summary>
    public class ParametroEx_RITCOMMTIME_N : ParametroEx
    {
        int Nc;

        public ParametroEx_RITCOMMTIME_N(int n)
        {
            Nc = n;
            ParaNameList.Add("RIT_COMM_TIME_" + Nc.ToString());
            Init();
            SetOptions();
        }
    }
}
