/*
 * Hardware type codes; 0x41 and 0x81 sit apart from the low codes 0x1 to 0x9, and 0x3 to 0x5 have
 * no name.
 */
namespace Seltefen
{
    public enum EnumHWType
    {
        NONE = 0x0,
        HW32P = 0x1,
        HW48P = 0x2,
        HWNEW = 0x6,
        HW24P = 0x7,
        HW48P_AEB = 0x08,
        HW24P_NEW = 0x09,

        HW_PR164_V1 = 0x41,
        HW_PR150_SIMP_V1 = 0x81,

        


    }
}
