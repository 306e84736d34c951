/*
 * Protocol init codes as int; each equals an EnumOBDStandard family start.
 */
namespace Seltefen
{
    public static class OBDINITTYPE
    {
        public const int ISO = 1;
        public const int CAN = 4;
        public const int J1850 = 9;
        public const int Generic = 11;
    }
}
