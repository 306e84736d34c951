/*
 * General error codes stored as short: OK 0, then 1 and 2.
 */
namespace Seltefen
{
    public enum EnumErrGener : short
    {
        OK = 0,
        FILE_NOT_FOUND = 1,
        CONFIG_ERROR = 2,
    }
}
