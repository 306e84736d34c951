/*
 * Button sets for a dialog: 0 OkAnnulla, 1 SiNo, 2 Ok.
 */
namespace Seltefen
{
    public enum EnumButtonsType
    {
        OkAnnulla = 0,
        SiNo = 1,
        Ok = 2,
    }
}
