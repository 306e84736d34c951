namespace Seltefen
{
    /// <summary>
    /// Backed by byte, so every code fits 0 to 255. Code 13 is unassigned, so casting 13 yields an
    /// unnamed value. Codes from 0xF8 upward sit apart from the numbered communication errors.
    /// </summary>
    public enum enumErrCom : byte
    {
        OK = 0,
        /* Blocchi di errori uguali per i casi (POLLING - TRANSMIT - RECEIVE) */
        /* SEND */
        HEADER_SEND = 1,
        ID_SEND = 2,
        NBYTE_SEND = 3,
        CHECKSUM_SEND = 4,
        /* RECEIVE */
        HEADER_RECEIVE = 5,
        ID_RECEIVE = 6,
        NBYTE_RECEIVE = 7,
        CHECKSUM_RECEIVE = 8,
        EXECUTE_RECEIVE = 9,
        /* EXECUTE */
        HEADER = 10,
        ID = 11,
        NBYTE = 12,
        /* SEND/RECEIVE COMUNICAZIONE GENERICO */
        SEND_ERROR = 14,
        WRONG_MESSAGE = 15,
        /* COMANDI */
        CMD_SEND = 16,
        CMD_RECEIVE = 17,
        CMD = 18,
        /* TIMEOUT */
        TIMEOUT_SEND = 19,
        TIMEOUT_RECEIVE = 20,
        /* ERRORI COMUNICAZIONE SERIALE */
        SERIAL_ERROR_SEND = 21,
        SERIAL_ERROR_RECEIVE = 22,
        /* ESITO */
        ESITO_ERROR = 23,
        /* ERRORI GENERICI */
        PORT_ERROR = 24,
        NUM_RESEND_ERROR = 25,
        ALREADY_IN_SENDING = 26,
        WRITE_PARAMETER_ERROR = 27,
        POLLING_ERROR = 28,
        /* HARDWARE */
        SOFTWARE_TO_UPDATE = 0xF8,
        FIRMWARE_TO_UPDATE = 0xF9,
        PASSWORD_REQUIRED = 0xFA,
        WAIT_CONNECTION = 0xFB,
        /* SITUAZIONI STRANE*/
        NO_FUNCTIONS = 0xFC,
        FIRMWARE_NOT_SUPPORTED = 0xFD,
        ECU_NOT_SUPPORTED = 0xFE,
        GENERIC_ERROR = 0xFF,

    }
}
