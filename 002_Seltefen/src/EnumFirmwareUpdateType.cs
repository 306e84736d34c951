namespace Seltefen
{
    /// <summary>
    /// Values rise None, Optional, Mandatory, so numeric comparisons follow that order.
    /// </summary>
    public enum EnumFirmwareUpdateType
    {
        None = 0,
        Optional = 1,
        Mandatory = 2,

        /// <summary>
        /// The names the screens use. Each ECU-info screen labels the mandatory kind txt_018 and
        /// the optional kind txt_017 under its own pair of names; a download-only update (the
        /// ECU waits in UpdateRequest) is mandatory; Completed is the None that a finished flash
        /// sets back.
        /// </summary>
        NONE = None,
        Completed = None,
        FirmwareUpdate = Mandatory,
        Upgrade = Mandatory,
        Remote = Mandatory,
        OS = Mandatory,
        DownloadOnly = Mandatory,
        CalibrationUpdate = Optional,
        Downgrade = Optional,
        UsbFile = Optional,
        KERNEL = Optional,
    }
}
