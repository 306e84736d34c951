namespace Seltefen
{
    /// <summary>
    /// TIPOSEQ: 0 full sequential, 1 semi-sequential, 2 simultaneous.
    /// </summary>
    public enum EnumTipoSeqIniezione
    {
        Full_Seq = 0,
        Semi_Seq = 1,
        Simultanea = 2,
    }
}
