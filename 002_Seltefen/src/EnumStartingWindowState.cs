/*
 * Startup window choices: 0 RememberLast, then three fixed states 1 to 3.
 */
namespace Seltefen
{
    public enum EnumStartingWindowState
    {
        RememberLast = 0,
        AlwaysFullscreen = 1,
        AlwaysNormal = 2,
        AlwaysMinimized = 3,
    }
}
