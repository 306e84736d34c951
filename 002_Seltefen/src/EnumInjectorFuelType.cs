/*
 * Injector fuel filter: 0x00 Tutti, 0x01 GPL, 0x02 Metano.
 */
namespace Seltefen
{
    public enum EnumInjectorFuelType
    {
        Tutti = 0x00,
        GPL = 0x01,
        Metano = 0x02,
    }
}
