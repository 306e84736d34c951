namespace Seltefen
{
    /// <summary>
    /// Map.Type by the positions of EnumMapType: base (Carburation), delta or MAP data
    /// (AdaptMapRis), MAF data (AdaptMapIsto), OBD (AdaptOBDRis) and line.
    /// </summary>
    public enum MapType
    {
        MAP_BASE = 0,
        MAPDelta = 3,
        MAPDATA = 3,
        MAFDATA = 4,
        MAPOBD = 5,
        ENUM_RETTA = 7,
    }
}
