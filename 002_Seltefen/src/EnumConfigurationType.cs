/*
 * Configuration kinds: NonOfficial 0, Official 1, two modified variants 2 and 3.
 */
namespace Seltefen
{
    public enum EnumConfigurationType
    {
        NonOfficial = 0,
        Official = 1,
        OfficialModifiedRight = 2,
        OfficialModifiedUser = 3
    }
}
