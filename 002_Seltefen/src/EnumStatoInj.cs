/*
 * Five injection states numbered 0 to 4 in listed order.
 */
namespace Seltefen
{
    public enum EnumStatoInj
    {
        STATO_INJ_DISABLE = 0,
        STATO_INJ_NORMBENZ = 1,
        STATO_INJ_COMMUTA = 2,
        STATO_INJ_NORMGAS = 3,
        STATO_INJ_BYPASS = 4,
    }
}
