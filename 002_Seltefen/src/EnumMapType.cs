namespace Seltefen
{
    public enum EnumMapType
    {


        /// <summary>
        /// No value is explicit, so each number is the member's position, Carburation being 0.
        /// Inserting a member renumbers the ones after it.
        /// </summary>
        Carburation,


        AdaptMapBenz,
        AdaptMapGas,
        AdaptMapRis,
        AdaptMapIsto,
        AdaptOBDRis,
        AdaptOBDGas,

        Line,

        LineCampBenz,
        LineCampGas,

        
        LineMapCarburation,

        


        PivotMap,

        Compensation,

        Contribution,

       
    }
}
