/*
 * Licence versions 1 and 2, each with one second alias name.
 */
namespace Seltefen
{
    public enum EnumLicenseVersion
    {
        First = 1,
        Second = 2,
        RJ11_MYSQL = First,
        RJ45_MQTT = Second,
    }
}
