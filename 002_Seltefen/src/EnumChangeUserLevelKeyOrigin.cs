namespace Seltefen
{
    /// <summary>
    /// Origin of a key-driven user level; Off (0) means no key level is active.
    /// </summary>
    public enum EnumChangeUserLevelKeyOrigin
    {
        Off = 0,
    }
}
