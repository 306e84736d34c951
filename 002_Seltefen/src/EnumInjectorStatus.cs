namespace Seltefen
{
    /// <summary>
    /// INJ_STATUS_Nx values, as EnumStatoInj: 0 inhibited, 1 petrol only, 3 gas only.
    /// </summary>
    public enum EnumInjectorStatus
    {
        INHIBITED = 0,
        BENZ_ONLY = 1,
        GAS_ONLY = 3,
    }
}
