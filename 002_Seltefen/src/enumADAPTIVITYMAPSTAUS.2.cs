/*
 * Five states for adaptivity maps, numbered 0 to 4 in declaration order.
 */
namespace Seltefen
{
    public enum enumADAPTIVITYMAPSTAUS
    {
        Statico,
        Dinamico,
        Disabilitato,
        Campionamento,
        Monitor,
    }
}
