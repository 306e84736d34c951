namespace Seltefen
{
    /// <summary>
    /// Fuel of the kit as TIPO_CARB_MASK holds it: 0 is LPG (gas), set is CNG.
    /// </summary>
    public enum EnumEngineType
    {
        Gas = 0,
    }
}
