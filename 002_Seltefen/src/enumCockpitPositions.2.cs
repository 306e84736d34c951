/*
 * Four cockpit positions, numbered 0 to 3 in declaration order.
 */
namespace Seltefen
{
    public enum enumCockpitPositions
    {
        SOTTO,
        SOPRA,
        DESTRA,
        SINISTRA
    }
}
