/*
 * Diagnostic outcome: 0 NessunErrore, with two fault kinds at 1 and 2.
 */
namespace Seltefen
{
    public enum EnumEsitoErroreDiag
    {
        NessunErrore = 0,
        Scollegato = 1,
        CortoCircuito = 2
    }
}
