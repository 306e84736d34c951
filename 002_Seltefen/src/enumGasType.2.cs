/*
 * Plain int constants 0 to 2 naming gas kinds.
 */
namespace Seltefen
{
    public static class enumGasType
    {
        public const int None = 0;
        public const int GPL = 1;
        public const int Metano = 2;
    }
}
