/*
 * Two connection kinds: SerialOrUSB is 0, Bluetooth is 1.
 */
namespace Seltefen
{
    public enum enumComunicationType
    {
        SerialOrUSB,
        Bluetooth
    }
}
