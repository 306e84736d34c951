namespace Seltefen.Models.HW
{
    /// <summary>
    /// Hardware.HWType codes of the units the demo menu offers (ucBarraMenu): an entry is shown
    /// only when a firmware of a hardware with that code exists. PPEI is split by NCil (6 and 8).
    /// </summary>
    public enum eHWDemo
    {
        SELTEFEN24EVO = 1,
        SELTEFEN24EVO2 = 2,
        SELTEFEN32 = 3,
        SELTEFEN48OBD = 4,
        PPEI = 5,
    }
}
