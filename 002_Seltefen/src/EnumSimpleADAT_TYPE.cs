/*
 * Simple ADAT types from SAUNKNO at -1 to SADINAM at 2.
 */
namespace Seltefen
{
    public enum EnumSimpleADAT_TYPE 
    {


        SAUNKNO = (-1),
        SADISAB = 0,
        SAFREEZ = 1,
        SADINAM = 2,
    }
}
