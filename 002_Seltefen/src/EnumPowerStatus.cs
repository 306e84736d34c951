namespace Seltefen
{
    /// <summary>
    /// STATO_ALIM read as power to the gas side: 3 (gas, as EnumStatoAlim) is connected, 0 (petrol) is not.
    /// </summary>
    public enum EnumPowerStatus
    {
        DISCONNECTED = 0,
        CONNECTED = 3,
    }
}
