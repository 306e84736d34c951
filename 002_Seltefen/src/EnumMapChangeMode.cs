namespace Seltefen
{
    /// <summary>
    /// Only None is explicit, so Assoluto, Lineare and Percentuale get 1, 2 and 3 from their order.
    /// </summary>
    public enum EnumMapChangeMode
    {
        None = 0,
        Assoluto,
        Lineare,
        Percentuale,

        /// <summary>
        /// The names the map views use: setting a value, also as it is (NONE), is Assoluto; adding
        /// an increment or an offset is Lineare, adding a percentage is Percentuale, and no mode
        /// chosen is None.
        /// </summary>
        NONE = Assoluto,
        Unknow = None,
        Absolute = Assoluto,
        Set = Assoluto,
        SetOnly = Assoluto,
        Increment = Lineare,
        Offset = Lineare,
        Percent = Percentuale,
        Percentual = Percentuale,
    }
}
