/*
 * Mixes sequential members None, ChangeInj and AutoTuning (0 to 2) with explicit codes, so they
 * cannot be reordered without changing values.
 */
namespace Seltefen
{
    public enum enumConstByte
    {
        None,
        ChangeInj,
        AutoTuning,
        K_Riscalda_OFF = 127,             /* Valore max 7 bit*/
        UseValueFromLoadedFile = 0xFFFFFE,
        UseValueFromDefaultFile = 0xFFFFFF,
        K_ForzaGas_OFF = 0x18FFE7,
        K_BLOCCOECU_M1 = 0x55,
        K_BLOCCOECU_M2 = 0xAA

    }
}
