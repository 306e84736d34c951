/*
 * Position choices numbered 0 to 2, where Nessuna is 0.
 */
namespace Seltefen
{
    public enum EnumPosSondaLambda
    {
        Nessuna = 0,
        Anteriore = 1,
        Posteriore = 2,
    }
}
