namespace Seltefen.Models.HW
{
    /// <summary>
    /// Tipi di hardware (Hardware.HWType) che il menu demo offre e che GoDemo carica.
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
