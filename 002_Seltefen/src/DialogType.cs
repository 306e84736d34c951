namespace Seltefen
{
    /// <summary>
    /// Kind of RequestConfirmMSGShow dialog; Information asks yes/no, as _MessageButtons.YESNO.
    /// </summary>
    public enum DialogType
    {
        Information = 1,
    }
}
