/*
 * Enumerations used across the application: Bluetooth use, connection type, daily update check,
 * configuration origin, adaptive map status, cockpit position, special byte codes, dialog buttons
 * and styles, and the origin of a user-level change. Callers cast some of them to int, for example
 * EnumButtonsType.Ok in CheckSameECU, so their explicit values matter.
 */
using Seltefen;

namespace Seltefen
{
    public enum EnumBluetoothUsage
    {
        AlwaysAsk = 0,
        AlwaysYes = 1,
        AlwaysNo = 2
    }

    public enum EnumComunicationType
    {
        SerialOrUSB = 0,
        Bluetooth = 1
    }

    public enum EnumCheckDailyUpdate
    {
        None = 0,
        Disable = 1,
        Enable = 2
    }

    public enum EnumConfigurationType
    {
        NonOfficial = 0,
        Official = 1,
        OfficialModifiedRight = 2,
        OfficialModifiedUser = 3
    }

    public enum EnumADAPTIVITYMAPSTAUS
    {
        Statico = 0,
        Dinamico = 1,
        Disabilitato = 2,
        Campionamento = 3,
        Monitor = 4
    }

    public enum EnumCockpitPositions
    {
        SOTTO = 0,
        SOPRA = 1,
        DESTRA = 2,
        SINISTRA = 3,
        NASCOSTO = 4,
    }

    /// <summary>
    /// The members range from small codes up to 0xFFFFFF and 0x18FFE7, which do not fit in a byte,
    /// so the enum uses its default int type.
    /// </summary>
    public enum EnumConstByte
    {
        None = 0,
        ChangeInj = 1,
        AutoTuning = 2,
        K_Riscalda_OFF = 0x7F,
        UseValueFromLoadedFile = 0xFFFFFE,
        UseValueFromDefaultFile = 0xFFFFFF,
        K_ForzaGas_OFF = 0x18FFE7,
        K_BLOCCOECU_M1 = 0x55,
        K_BLOCCOECU_M2 = 0xAA
    }

    public enum EnumButtonsType
    {
        OkAnnulla = 0,
        SiNo = 1,
        Ok = 2
    }

    public enum EnumButtonStyle
    {
        NoStyle = -1,
        Function = 0,
        Main = 1,
        Menu = 2
    }

    public enum EnumChangeUserLevelSWOrigin
    {
        ButtonCockpit=0,
        KeyboardCombination = 1
    }
}
