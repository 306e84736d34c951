namespace Seltefen
{
    /// <summary>
    /// ENABLEPWD value that turns the ECU password on (0 turns it off).
    /// </summary>
    public enum EnumEnablePwdFlag
    {
        ON = 1,
    }
}
