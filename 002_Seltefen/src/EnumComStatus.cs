namespace Seltefen
{
    /// <summary>
    /// STATO_COM read as the switch state: 3 (gas) is on line, 0 (petrol) is off line.
    /// </summary>
    public enum EnumComStatus
    {
        OFFLINE = 0,
        ONLINE = 3,
    }
}
