/*
 * Expiry check results with explicit values 0x00 and 0x40 to 0x42.
 */
namespace Seltefen
{
    public enum enumExpireCheckResult
    {
        NotChecked = 0x00,
        OnlineDate = 0x40,
        OfflineDate = 0x41,
        TimeTravel = 0x42
    }
}
