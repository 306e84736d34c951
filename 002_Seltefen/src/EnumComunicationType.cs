namespace Seltefen
{
    /// <summary>
    /// Serial and USB share value 0, so this type cannot tell them apart.
    /// </summary>
    public enum EnumComunicationType
    {
        SerialOrUSB = 0,
        Bluetooth = 1,
        /// <summary>
        /// Names the callers use for the serial link.
        /// </summary>
        UART = SerialOrUSB,
        ON_LINE = SerialOrUSB,
    }
}
