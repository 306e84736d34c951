/*
 * Five adaptivity map states, numbered 0 to 4 in listed order.
 */
namespace Seltefen
{
    public enum EnumADAPTIVITYMAPSTAUS
    {
        Statico = 0,
        Dinamico = 1,
        Disabilitato = 2,
        Campionamento = 3,
        Monitor = 4,
    }
}
