namespace Seltefen
{
    /// <summary>
    /// Plain int constants running 0 to 10 without gaps or duplicates, so each number identifies
    /// exactly one tuning outcome; new codes need a number not already used here.
    /// </summary>
    public static class enumErrorTune
    {
        /*! Nessun Errore */
        public const int ERR_TUNE_NESSUNO = 0;
        /*! Mancanza di allettore con Motore Acceso (Marcia troppo alta -> problema tachimetrico) */
        public const int ERR_TUNE_ALT = 1; // non consentito giri motore tra 500 e 1200
        /*! Giri Motore raggiunti <> giri di tuning desiderati -> mantenere stabile i giri motore */
        public const int ERR_TUNE_RPM = 2;
        /*! Errore di configurazione/fisico (es. manca la chiave): ECU non alimentata */
        public const int ERR_TUNE_KEY_OFF = 3;
        /*! Problema di comunicazione USB/Bluetooth - Verificare cavo e connessioni! */
        public const int ERR_TUNE_COMUNICAZ = 4;
        /* Il TUNING non riesce a correggere con le correzioni attuali perchè sono troppo? */
        public const int ERR_TUNE_TROPPE_CORR = 5;
        public const int ERR_TUNE_ALIM = 6;
        public const int ERR_INIT = 7;
        /* Pedale freno premuto */
        public const int ERR_PRESSURE = 8;

        /* TELESCOPIO */
        /* Correzione massima raggiunta [valore fisso = massimo%] */
        public const int ERR_TUNE_CORR_MAX = 9;
        /* Correzione minima raggiunta [valore fisso = minimo%] */
        public const int ERR_TUNE_CORR_MIN = 10;
    }
}
