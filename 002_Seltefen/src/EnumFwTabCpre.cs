namespace Seltefen
{
    /// <summary>
    /// Pressure-compensation table the unit uses (TAB_CPRE); NOMINAL is the table the offline
    /// "CompRecalcPressEasy" forces after copying the mean table into the central one.
    /// </summary>
    public enum EnumFwTabCpre
    {
        NOMINAL = 0,
    }
}
