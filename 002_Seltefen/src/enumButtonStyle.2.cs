/*
 * Button styles; NoStyle is -1, so Function starts at 0.
 */
namespace Seltefen
{
    public enum enumButtonStyle
    {
        NoStyle = -1,
        Function,
        Main,
        Menu
    }
}
