/*
 * Firmware update kinds: None 0, Optional 1, Mandatory 2.
 */
namespace Seltefen
{
    public enum enumFirmwareUpdateType
    {
        None,
        Optional,
        Mandatory
    }
}
