namespace Seltefen
{
    /// <summary>
    /// Map.Type by the positions of EnumMapType: Adattativi is the OBD adaptive map (AdaptOBDRis),
    /// whose cells ADATOBDLIMIT_EX counts against OBD_MAXVALCOR.
    /// </summary>
    public enum EnumMap
    {
        Adattativi = 5,
    }
}
