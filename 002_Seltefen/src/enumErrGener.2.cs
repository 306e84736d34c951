/*
 * Short-backed general error codes: OK is 0, then 1 and 2.
 */
namespace Seltefen
{
    public enum enumErrGener : short
    {
        OK = 0,
        FILE_NOT_FOUND = 1,
        CONFIG_ERROR = 2
    }
}
