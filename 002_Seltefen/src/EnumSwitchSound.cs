/*
 * Switch sound setting: None 0, Disable 1, Enable 2.
 */
namespace Seltefen
{
    public enum EnumSwitchSound
    {
        None = 0,
        Disable = 1,
        Enable = 2,
    }
}
