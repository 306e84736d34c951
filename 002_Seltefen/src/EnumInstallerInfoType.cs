namespace Seltefen
{
    /// <summary>
    /// Kind of an installer record (DATIINST_TYPE_nn; 255 is an empty slot): LINE_CALC records a
    /// calculated line, which only the MAX level may reset.
    /// </summary>
    public enum EnumInstallerInfoType
    {
        LINE_CALC = 1,
    }
}
