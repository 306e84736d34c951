namespace Seltefen
{
    /// <summary>
    /// Codes 0x0 to 0xA are contiguous, and ERR_TUNE_NESSUNO at 0 is the default. ERR_INIT and
    /// ERR_PRESSURE lack the TUNE prefix but share the same range.
    /// </summary>
    public enum EnumErrorTune
    {
        ERR_TUNE_NESSUNO = 0x0,         //  Nessun tuning
        ERR_TUNE_ALT = 0x1,         //  Tuning alterato
        ERR_TUNE_RPM = 0x2,         //  Giri non corretti
        ERR_TUNE_KEY_OFF = 0x3,         //  Chiave non inserita o scollegata
        ERR_TUNE_COMUNICAZ = 0x4,         //  Errore di comunicazione
        ERR_TUNE_TROPPE_CORR = 0x5,         //  Troppe correzioni
        ERR_TUNE_ALIM = 0x6,         //  Interruzione alimentazione centralina
        ERR_INIT = 0x7,         //  Inizializzazione non fatta
        ERR_PRESSURE = 0x8,         //  Errore misuratore di pressione
        ERR_TUNE_CORR_MAX = 0x9,         //  Correzione massima superata
        ERR_TUNE_CORR_MIN = 0xA          // Correzione minima superata
    }
}
