/*
 * Software-update feedback setting with None 0, Disable 1, Enable 2.
 */
namespace Seltefen
{
    public enum EnumFeedbackSWUpdate
    {
        None = 0,
        Disable = 1,
        Enable = 2,
    }
}
