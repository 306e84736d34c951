/*
 * Cockpit placement choices numbered 0 to 4 in listed order.
 */
namespace Seltefen
{
    public enum EnumCockpitPositions
    {
        SOTTO = 0,
        SOPRA = 1,
        DESTRA = 2,
        SINISTRA = 3,
        NASCOSTO = 4,
    }
}
