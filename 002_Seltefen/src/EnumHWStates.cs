namespace Seltefen
{
    /// <summary>
    /// States written to STATO_COM by SwitchAlim: 0 is normal running; the injector-cable test is a value apart from the fuel states 0 to 4 of EnumStatoInj.
    /// </summary>
    public enum EnumHWStates
    {
        stateGS_OK = 0,
        stateGS_TEST_INJCABLE = 5,
    }
}
