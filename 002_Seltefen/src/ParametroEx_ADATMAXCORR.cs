namespace Seltefen
{
    /// <summary>
    /// Correzione massima dell'adattivita' per il punto index (0..14): TAB_MAX_CORR_index per la
    /// mappa, TAB_OBD_CORR_index per l'OBD. Le opzioni sono quelle del Parametro.
    /// </summary>
    public class ParametroEx_ADATMAXCORR : ParametroEx
    {
        int Index;
        bool Obd;

        public ParametroEx_ADATMAXCORR(int index, bool obd)
        {
            Index = index;
            Obd = obd;
            if (Obd)
                ParaNameList.Add("TAB_OBD_CORR_" + Index.ToString());
            else
                ParaNameList.Add("TAB_MAX_CORR_" + Index.ToString());
            Init();
            SetOptions();
        }
    }
}
