namespace Seltefen
{
    /// <summary>
    /// Map.Type of the adaptivity maps, the positions of EnumMapType (1 AdaptMapBenz to 4 AdaptMapIsto).
    /// </summary>
    public enum ParameterTypeMap
    {
        TYPE_ADAT = 1,
        TYPE_GAS = 2,
        EXPERT_VV_MASK_MAP = 3,
        EXPERT_MM_DIFF_MAP = 4,
    }
}
