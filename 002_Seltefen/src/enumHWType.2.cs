/*
 * Plain int hardware type codes: sequential 0 to 9, then HW_PR150_SIMP_V1 at 0x81 (129), outside
 * that run.
 */
namespace Seltefen
{
    public static class enumHWType
    {
        public const int NONE = 0;
        public const int HW32P = 1;
        public const int HW48P = 2;
        public const int HW3 = 3;
        public const int HW4 = 4;
        public const int HW5 = 5;
        public const int HWNEW = 6;
        public const int HW24P = 7;
        public const int HW48P_AEB = 8;
        public const int HW24P_NEW = 9;
        public const int HW_PR150_SIMP_V1 = 0x81;
    }
}
