/*
 * Map change modes: None is 0, then three modes numbered 1 to 3.
 */
namespace Seltefen
{
    public enum enumMapChangeMode
    {
        None,
        Assoluto,
        Lineare,
        Percentuale
    }
}
