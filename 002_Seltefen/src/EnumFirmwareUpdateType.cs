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
    }
}
