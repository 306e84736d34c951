namespace Seltefen
{
    /// <summary>
    /// Type of an installer-data record (DATIINST_TYPE_0x): the values of EnumECUCfgOperationType
    /// that WriteInstallerData stores. LINE_CALC is the record of a calculated carburation line
    /// (Autotune).
    /// </summary>
    public enum EnumInstallerInfoType
    {
        LINE_CALC = (int)EnumECUCfgOperationType.Autotune,
    }
}
