/*
 * Int constants 0 to 3; EnableAndSwitch equals Enabled | Switch bitwise.
 */
namespace Seltefen
{
    public static class enumErrorDiag
    {
        public const int Disabled = 0;
        public const int Enabled = 1;
        public const int Switch = 2;
        public const int EnableAndSwitch = 3;
    }
}
