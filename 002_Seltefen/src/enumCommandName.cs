namespace Seltefen
{
    /// <summary>
    /// Commands sent by name (the name is the Command.Name of the data, as in the firmware).
    /// </summary>
    public enum enumCommandName
    {
        CMD_LOG_RES,
    }
}
