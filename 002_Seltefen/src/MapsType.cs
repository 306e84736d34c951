namespace Seltefen
{
    /// <summary>
    /// Map.Type of the map whose x axis sets the adaptivity columns (AdaptMapRis in EnumMapType).
    /// </summary>
    public enum MapsType
    {
        REDU = 3,
    }
}
