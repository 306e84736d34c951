namespace Seltefen
{
    /// <summary>
    /// Adaptive map state compared with ADATMAPENABLED_EX.Value (an EnumSimpleADAT_TYPE, -1 to 2).
    /// POPUP is the mode where the OBD channel is not started from the adaptivity screen; the
    /// present ADATMAPENABLED_EX never reports it.
    /// </summary>
    public enum EnumAdatMapEnabled
    {
        POPUP = 3,
    }
}
