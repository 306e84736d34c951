/*
 * Theme choices: 0 System, 1 Dark, 2 Light.
 */
namespace Seltefen
{
    public enum EnumTheme
    {
        System = 0,
        Dark = 1,
        Light = 2,
    }
}
