/*
 * Parameter access kinds: R 0, RW 1, RW_Protected 2.
 */
namespace Seltefen
{
    public enum EnumParameterAccessibility
    {

        R = 0x00,
        RW = 0x01,
        RW_Protected = 0x02,

        
    }
}
