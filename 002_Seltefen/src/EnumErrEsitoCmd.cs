/*
 * Command outcome byte: 0 success, 1 not done, and 245 to 255 for the specific failures.
 */
namespace Seltefen
{
    public enum EnumErrEsitoCmd : byte
    {

        ESITO_OK                        = 0,
        ESITO_NO                        = 1,

        /// <summary>
        /// Failure codes are not listed in numeric order, and 249 has no name, so a reply byte of
        /// 249 cast here prints as a number.
        /// </summary>
        ESITO_RISP                      = 248,
        ES_SW_NO_COM                    = 247,
        ES_SW_NO_151                    = 246,
        ES_COM_ERR                      = 245,
        ESITO_ST_ENGIN_ERR              = 250,
        ESITO_ERRDIAG                   = 251,
        ESITO_ST_ALIM_ERR               = 252,
        ESITO_KEYERR                    = 253,
        ESITO_GENERR                    = 254,
        ESITO_CKSUM                     = 255,

        /// <summary>
        /// Names the callers use: every success name is ESITO_OK (0); a reply that never came is
        /// ES_SW_NO_COM; not done is ESITO_NO.
        /// </summary>
        NONE                            = ESITO_OK,
        /// <summary>
        /// Eight names share 0, so ToString on a success may return any of them; compare values.
        /// </summary>
        OK                              = ESITO_OK,
        NoError                         = ESITO_OK,
        CMD_NO_ERROR                    = ESITO_OK,
        Eseguito                        = ESITO_OK,
        EseguitaOK                      = ESITO_OK,
        Transsmited                     = ESITO_OK,
        NonEseguito                     = ESITO_NO,
        TimeExpired                     = ES_SW_NO_COM,
        TransmitTimeout                 = ES_SW_NO_COM,
    }
}
