/*
 * Plain int constants 0 to 2 naming dialog button sets.
 */
namespace Seltefen
{
    public static class enumButtonsType
    {
        public const int OkAnnulla = 0;
        public const int SiNo = 1;
        public const int Ok = 2;
    }
}
