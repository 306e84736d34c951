namespace Seltefen
{
    /// <summary>
    /// Adaptivity map state, the key of ADAPTIVITYMAPSTAUS_EX (0 SY to 5 CT).
    /// </summary>
    public enum MAPSTATUS
    {
        SY = 0,
        SYNV = 1,
        STAZIONARIO = 2,
        STAZIONARIO_NV = 3,
        ACQ = 4,
        CT = 5,
    }
}
