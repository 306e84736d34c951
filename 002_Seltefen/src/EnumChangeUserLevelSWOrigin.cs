/*
 * Two sources of a user-level change, each with one alias name.
 */
namespace Seltefen
{
    public enum EnumChangeUserLevelSWOrigin
    {
        ButtonCockpit = 0,
        KeyboardCombination = 1,
        BUTTON = ButtonCockpit,
        F3togglemodeButtonClick = KeyboardCombination,
    }
}
