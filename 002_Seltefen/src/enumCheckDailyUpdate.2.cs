/*
 * Three daily update check settings; None is 0, the default value.
 */
namespace Seltefen
{
    public enum enumCheckDailyUpdate
    {
        None,
        Disable,
        Enable
    }
}
