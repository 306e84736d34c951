namespace Seltefen {
    /// <summary>
    /// The underlying type is int, because values reach 0xFFFFFF, wider than one byte.
    /// </summary>
    public enum EnumConstByte {
        None = 0,
        ChangeInj = 1,
        AutoTuning = 2,
        K_Riscalda_OFF = 0x7F,
        UseValueFromLoadedFile = 0xFFFFFE,
        UseValueFromDefaultFile = 0xFFFFFF,
        K_ForzaGas_OFF = 0x18FFE7,
        /// <summary>
        /// 85 is 0x55 and 170 is 0xAA, each the other's bitwise complement.
        /// </summary>
        K_BLOCCOECU_M1 = 85,
        K_BLOCCOECU_M2 = 170,
        /// <summary>
        /// Names the callers use: the markers around the ECU password (85 and 170), and the
        /// three names of the same "values from the loaded file" refresh.
        /// </summary>
        FIRST = K_BLOCCOECU_M1,
        LAST = K_BLOCCOECU_M2,
        MessageFromEEBlockCnfxx = UseValueFromLoadedFile,
        AllAvailable = UseValueFromLoadedFile,
        ConstApplicationParameters = UseValueFromLoadedFile,
    }
}
