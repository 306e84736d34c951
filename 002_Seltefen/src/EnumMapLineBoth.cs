/*
 * Selects map, line or both, as 0, 1 and 2.
 */
namespace Seltefen
{
    public enum EnumMapLineBoth
    {
        Map = 0,
        Line = 1,
        Both = 2,
    }
}
