/*
 * Only two states, 0 and 3; values 1 and 2 carry no name.
 */
namespace Seltefen
{
    public enum EnumStatoAlim
    {
        STATO_ALIM_NORMBENZ = 0,
        STATO_ALIM_NORMGAS = 3,
    }
}
