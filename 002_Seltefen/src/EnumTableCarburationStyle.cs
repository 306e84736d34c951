/*
 * Carburation table styles, implicitly numbered: Table_24x23 0, Line_196 1.
 */
namespace Seltefen
{
    public enum EnumTableCarburationStyle
    {
        Table_24x23,
        Line_196,
    }
}
