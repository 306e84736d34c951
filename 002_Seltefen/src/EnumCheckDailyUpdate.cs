/*
 * Daily update check setting: None 0, Disable 1, Enable 2.
 */
namespace Seltefen
{
    public enum EnumCheckDailyUpdate
    {
        None = 0,
        Disable = 1,
        Enable = 2,
    }
}
