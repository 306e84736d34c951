namespace Seltefen
{
    /// <summary>
    /// Values of MaxPwr_EX (ParametroEx_MaxPwr): MAX3000 is the max-power mode, ABILMAXPOWER_MASK
    /// alone (4).
    /// </summary>
    public enum enumMaxPWR
    {
        MAX3000 = 4,
    }
}
