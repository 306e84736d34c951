/*
 * Diagnostic outcomes: NessunErrore is 0, the next two follow in order.
 */
namespace Seltefen
{
    public enum enumEsitoErroreDiag
    {
        NessunErrore = 0,
        Scollegato,
        CortoCircuito
    }
}
