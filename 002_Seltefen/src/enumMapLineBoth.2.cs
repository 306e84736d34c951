/*
 * Plain int constants 0 to 2 naming map, line or both.
 */
namespace Seltefen
{
    public static class enumMapLineBoth
    {
        public const int Map = 0;
        public const int Line = 1;
        public const int Both = 2;
    }
}
