namespace Seltefen
{
    /// <summary>
    /// Map.LoopType, the values of EnumMessageLoopType: 0 on request only, 2 activated by request.
    /// </summary>
    public enum EnumLoopType
    {
        None = 0,
        ByRequest = 2,
    }
}
