/*
 * Communication error codes in three groups: 0 to 29 for errors this program detects, 247 to 255
 * for codes reported from outside, and a last group of caller aliases over both. Several names
 * share one number, so Enum.ToString or Enum.GetName on such a value may return any of them.
 * Compare these codes by value, never by name text.
 */
namespace Seltefen
{
    /// <summary>
    /// The enum is backed by int: ERR999 does not fit in a byte.
    /// </summary>
    public enum EnumErrCom : int
    {
        #region CodeErrorInterno

        /// <summary>
        /// Send-side codes 1 to 4 and receive-side codes 5 to 8 cover the same four checks, so each
        /// receive code is its send code plus 4, e.g. CHECKSUM_SEND 4 and CHECKSUM_RECEIVE 8.
        /// </summary>
        OK                          = 0,
        HEADER_SEND                 = 1,
        ID_SEND                     = 2,
        NBYTE_SEND                  = 3,
        CHECKSUM_SEND               = 4,
        
        HEADER_RECEIVE              = 5,
        ID_RECEIVE                  = 6,
        NBYTE_RECEIVE               = 7,
        CHECKSUM_RECEIVE            = 8,
        EXECUTE_RECEIVE             = 9,
        
        HEADER                      = 10,
        ID                          = 11,
        NBYTE                       = 12,
        
        /// <summary>
        /// Value 13 has no name, so a cast of 13 prints as the plain number.
        /// </summary>
        SEND_ERROR                  = 14,
        WRONG_MESSAGE               = 15,
        CMD_SEND                    = 16,
        CMD_RECEIVE                 = 17,
        CMD                         = 18,
        
        TIMEOUT_SEND                = 19,
        TIMEOUT_RECEIVE             = 20,
        SERIAL_ERROR_SEND           = 21,
        SERIAL_ERROR_RECEIVE        = 22,
        ESITO_ERROR                 = 23,
        
        PORT_ERROR                  = 24,
        NUM_RESEND_ERROR            = 25,
        ALREADY_IN_SENDING          = 26,
        WRITE_PARAMETER_ERROR       = 27,
        POLLING_ERROR               = 28,
        MASK_UNKNOWN_HANDLED        = 29,

        #endregion


        #region CodeErrorEsterno

        ECU_NOT_PROTECTED           = 247,
        
        SOFTWARE_TO_UPDATE          = 248,
        
        FIRMWARE_TO_UPDATE          = 249,
        
        PASSWORD_REQUIRED           = 250,
        WAIT_CONNECTION             = 251,

        NO_FUNCTIONS                = 252,
        FIRMWARE_NOT_SUPPORTED      = 253,
        ECU_NOT_SUPPORTED           = 254,
        GENERIC_ERROR               = 255,




        #endregion

        #region Nomi usati dai chiamanti

        /// <summary>
        /// ERRnnn is code nnn. The connection search treats ERR248 as a timeout reply and ERR252
        /// as a wrong password (comm.md 2.5); ERR999 is "no connection".
        /// </summary>
        PortaNonAperta              = PORT_ERROR,
        /// <summary>
        /// ERR19 and ERR20 are the internal timeout codes, unlike the other ERRnnn names, which sit
        /// in the external range.
        /// </summary>
        ERR19                       = TIMEOUT_SEND,
        ERR20                       = TIMEOUT_RECEIVE,
        ERR247                      = 247,
        ERR248                      = 248,
        ERR249                      = 249,
        ERR250                      = 250,
        ERR251                      = 251,
        ERR252                      = 252,
        ERR253                      = 253,
        ERR254                      = 254,
        /// <summary>
        /// An unchecked cast of ERR999 to byte gives 999 - 768 = 231, a value with no name.
        /// </summary>
        ERR999                      = 999,

        #endregion
    }
}
