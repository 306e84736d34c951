namespace Seltefen
{
    /// <summary>
    /// Button layout of RequestConfirmMSGShow: 1 is yes/no, as _MessageButtons.YESNO.
    /// </summary>
    public enum EnumDialogButtons
    {
        YesNo = 1,
    }
}
