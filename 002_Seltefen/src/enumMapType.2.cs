/*
 * Fourteen map kinds numbered 0 to 13 by order; inserting one shifts all later values.
 */
namespace Seltefen
{
    public enum enumMapType
    {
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
        Contribution
    }
}
