namespace Seltefen
{
    /// <summary>
    /// Button layout of RequestConfirmMSGShow: 1 is yes/no.
    /// </summary>
    public enum _MessageButtons
    {
        YESNO = 1,
    }
}
