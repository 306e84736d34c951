namespace Seltefen
{
    /// <summary>
    /// State of the MAP adaptivity (ADATMAPENABLED_EX) in which the OBD channel is not started and
    /// the user is told instead. ADATMAPENABLED_EX takes the EnumSimpleADAT_TYPE values (-1 to 2),
    /// so POPUP is the value after them.
    /// </summary>
    public enum EnumAdatMapEnabled
    {
        POPUP = 3,
    }
}
