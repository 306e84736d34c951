/*
 * Plain int constants 0 to 3 naming configuration kinds, usable wherever an int is expected.
 */
namespace Seltefen
{
    public static class enumConfigurationType
    {
        public const int NonOfficial = 0;
        public const int Official = 1;
        public const int OfficialModifiedRight = 2;
        public const int OfficialModifiedUser = 3;
    }
}
