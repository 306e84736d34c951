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
        
    }
}
