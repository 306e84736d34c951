/*
 * Expiry check results: 0 unchecked, the others at 0x40, 0x41 and 0x42.
 */
namespace Seltefen
{
    public enum EnumExpireCheckResult
    {
        NotChecked = 0x00,
        OnlineDate = 0x40,
        OfflineDate = 0x41,
        TimeTravel = 0x42,
    }
}
