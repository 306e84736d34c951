/*
 * Offline-start setting, three values from None 0 to Enable 2.
 */
namespace Seltefen
{
    public enum EnumSWStartOffline
    {
        None = 0,
        Disable = 1,
        Enable = 2,
    }
}
