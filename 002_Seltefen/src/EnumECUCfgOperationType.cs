namespace Seltefen
{
    /// <summary>
    /// Free sits at 0xFF, apart from the contiguous values 0 to 3.
    /// </summary>
    public enum EnumECUCfgOperationType
    {
        Parameter_Change = 0,
        Autotune = 1,
        ECU_PW_Lock = 2,
        Before_Init = 3,
        Free = 0xFF,
        /// <summary>
        /// Written after an ECU password is set.
        /// </summary>
        WRITE = ECU_PW_Lock
    }
}
