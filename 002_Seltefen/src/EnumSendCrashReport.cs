/*
 * Crash report sending setting: None 0, Disable 1, Enable 2.
 */
namespace Seltefen
{
    public enum EnumSendCrashReport
    {
        None = 0,
        Disable = 1,
        Enable = 2,
    }
}
