/*
 * Gas types start at 1, so default(EnumGASType), 0, has no name.
 */
namespace Seltefen {
    public enum EnumGASType {
        LPG = 1,
        CNG = 2
    }
}
