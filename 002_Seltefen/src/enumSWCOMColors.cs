namespace Seltefen
{
    /// <summary>
    /// LED colours of the switch as sent in LED_COM_* (four hex digits, see the Giotto palette):
    /// Nero is every channel off.
    /// </summary>
    public enum enumSWCOMColors
    {
        Nero = 0,
    }
}
