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

        /// <summary>
        /// The names the buttons use: None keeps the XAML style, Lateral is chosen by user level
        /// like Function, Fondo takes the main style and Top the menu style.
        /// </summary>
        None = NoStyle,
        Lateral = Function,
        Fondo = Main,
        Top = Menu,
    }
}
