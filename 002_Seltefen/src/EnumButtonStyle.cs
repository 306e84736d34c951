namespace Seltefen
{
    /// <summary>
    /// NoStyle is -1, so the default value 0 is Function, not NoStyle.
    /// </summary>
    public enum EnumButtonStyle
    {
        NoStyle = -1,
        Function = 0,
        Main = 1,
        Menu = 2,
    }
}
