namespace Seltefen
{
    public enum EnumWorkingMode
    {
        /// <summary>
        /// Only Offline is explicit, so Online is 1 and ReqUpdSoftware is 6 by position.
        /// </summary>
        Offline = 0,
        Online,
        NotWorking,
        InConnection,
        ReadingData,
        ReqUpdFirmware,
        ReqUpdSoftware
    }
}
