/*
 * Diagnostic error setting; EnableAndSwitch 3 holds the bits of Enabled 1 and Switch 2.
 */
namespace Seltefen
{
    public enum EnumErrorDiag
    {
        Disabled = 0,
        Enabled = 1,
        Switch = 2,
        EnableAndSwitch = 3,
    }
}
