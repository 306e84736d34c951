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
        ReqUpdSoftware,

        /// <summary>
        /// Modes the engine does not set by itself: demo after a failed ECU password, bench.
        /// </summary>
        DEMO_MODE = 7,
        Bench = 8,

        /// <summary>
        /// The names the callers use, each the mode its caller means. Sister screens test the same
        /// slots under other names: (Connected, SearchingPort, FileInput, Firmware), (ONLINE, OFFLINE,
        /// ALIVE) and (Emulator_Online, Emulator_Offline, Idle, FirmwareUpload) are Online,
        /// InConnection, Offline and ReqUpdFirmware; the menu pairs (Connected/FileInput,
        /// MonoLane/NOTSET, Production_work/Dev_work, vediDaProgRunning/modificaEXT) are Online/Offline;
        /// the txt_595 firmware label (EmulationMode, preCre, Boot, MASTER_ERASE_FIRM) is ReqUpdFirmware.
        /// With VK_MASK set, the settings that allow edits only offline name it Stop, OFF or DASH.
        /// </summary>
        OffLine = Offline,
        OFF_LINE = Offline,
        OFF = Offline,
        Stop = Offline,
        Default = Offline,
        NONE = Offline,
        NOTSET = Offline,
        NoConnect = Offline,
        FakeBlind = Offline,
        FileInput = Offline,
        DASH = Offline,
        Idle = Offline,
        ALIVE = Offline,
        WBank = Offline,
        Dev_work = Offline,
        modificaEXT = Offline,
        Connected = Online,
        ONLINE = Online,
        ON_LINE = Online,
        ConnectedWithPassword = Online,
        OPERATOR = Online,
        Corretto = Online,
        Core = Online,
        AutoScanner = Online,
        READ_VIN = Online,
        MonoLane = Online,
        Production_work = Online,
        vediDaProgRunning = Online,
        Emulator_Online = Online,
        Debug = Online,
        CMD_PROGRAM = Online,
        NoCommunication = NotWorking,
        CheckTimeOutCommunication = NotWorking,
        CheckCommunication = InConnection,
        CommProblemPasswordRequired = InConnection,
        SearchingPort = InConnection,
        OFFLINE = InConnection,
        Emulator_Offline = InConnection,
        UpdateRequest = ReqUpdFirmware,
        Firmware = ReqUpdFirmware,
        FirmwareUpload = ReqUpdFirmware,
        Boot = ReqUpdFirmware,
        MicroBoot = ReqUpdFirmware,
        preCre = ReqUpdFirmware,
        EmulationMode = ReqUpdFirmware,
        MASTER_ERASE_FIRM = ReqUpdFirmware,
    }
}
