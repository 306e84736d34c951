namespace Seltefen
{
    /// <summary>
    /// Translation keys used by name (member.ToString() is the key).
    /// </summary>
    public enum TraduzioniKeys
    {
        menu_005,
        menu_006,
        menu_012,
        menu_015,
        txt_093,
    }
}
