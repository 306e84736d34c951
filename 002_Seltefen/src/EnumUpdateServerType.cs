/*
 * Update server kinds; the single value is 0.
 */
namespace Seltefen
{
    public enum EnumUpdateServerType
    {
        Nextcloud,
    }
}
