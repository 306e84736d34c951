/*
 * Message split modes numbered 0 to 3 in listed order.
 */
namespace Seltefen {
    public enum EnumSplitMessageMode {
        Direct_One      = 0,
        PortionNumbers  = 1,
        FromTo_2b1b     = 2,
        FromTo_1b1b     = 3,
    }
}
