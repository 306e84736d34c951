namespace Seltefen
{
    /// <summary>
    /// Bounds of MAXANALOGSOGLIA: MaxValore is the top of the one-byte parameter.
    /// </summary>
    public enum enumMaxAnalogSoglia
    {
        MaxValore = 255,
    }
}
