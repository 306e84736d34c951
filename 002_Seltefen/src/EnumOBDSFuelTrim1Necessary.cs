/*
 * Fuel trim 1 necessity setting: None 0, Disable 1, Enable 2.
 */
namespace Seltefen
{
    public enum EnumOBDSFuelTrim1Necessary
    {
        None = 0,
        Disable = 1,
        Enable = 2,
    }
}
