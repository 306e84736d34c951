namespace Seltefen
{
    public enum enumErrEsitoCmd : byte
    {
        ESITO_OK = 0,
        /// <summary>
        /// Implicitly 1.
        /// </summary>
        ESITO_NO,
        /* QUESTO E' UNO STATO DEVE ESSERE SEMPRE FALSO, QUANDO E' VERO LA RISPOSTA E' LETTURA DATI RICEVUTA */
        ESITO_RISP = 0xF8,
        /* NEW STATE -> State Software - No Comuni/Seriale (ESITO_ERR_SWCOM) */
        ES_SW_NO_COM = 0xF7,
        /* NEW STATE -> Software - 15,1 (ESITO_ERR_SW151) */
        ES_SW_NO_151 = 0xF6,
        /* NEW STATE -> Com Err - Errori Seriale/Comunicaz (alta velocità, ecc.) (ESITO_ERR_COM) */
        ES_COM_ERR = 0xF5,
        /* errore condizioni stato di funzionamento - Livello Batteria, Velocità Motore, Velocità Veicolo*/
        ESITO_ST_ENGIN_ERR = 0xFA,
        /* sono pendenti degli errori diagnostici*/
        ESITO_ERRDIAG,
        /* errore sull'alimentazione*/
        ESITO_ST_ALIM_ERR,
        /* errore legato al KEY  - Comando Installatore, non ho un Codice Installatore */
        /* NEW STATE, è errore di ESITO_KEYERR = 0xFD */
        ESITO_KEYERR,
        /// <summary>
        /// ESITO_ERRDIAG, ESITO_ST_ALIM_ERR and ESITO_KEYERR take 0xFB, 0xFC and 0xFD implicitly
        /// after 0xFA; inserting a member among them would collide with 0xFE.
        /// </summary>
        ESITO_GENERR = 0xFE,
        ESITO_CKSUM = 0xFF,
    }
}
