/*
 * Two switch types with implicit values: PR083 0, PR151 1.
 */
namespace Seltefen {
    public enum EnumSwitchType {
        PR083,
        PR151
    }
}
