/*
 * Firmware update outcomes: Unknown 0, then errors, warnings and successes.
 */
namespace Seltefen
{
    public enum EnumUpdateFirmwareResult
    {
        Unknown = 0,
        /// <summary>
        /// Implicit numbering runs 1 to 9, so inserting a member shifts later values.
        /// </summary>
        Error_Already_Updating,
        Error_Port_Not_Open_Bluetooth,
        Error_No_New_Firmware_Available,
        Error_Erase_Flash_Failed,
        Error_Write_FW_Sector_Failed,
        Warning_Failed_Reconnect,
        Warning_Unable_Load_OLD_Config,
        OK_Loaded_OLD_Config,
        OK_Loaded_User_Selected_Default
    }
}
