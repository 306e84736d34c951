namespace Seltefen
{
    /// <summary>
    /// Pressure compensation table in use (TAB_CPRE): NOMINAL is the nominal table, the one the
    /// offline easy recalculation goes back to.
    /// </summary>
    public enum EnumFwTabCpre
    {
        NOMINAL = 0,
    }
}
