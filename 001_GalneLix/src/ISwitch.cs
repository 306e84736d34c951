namespace GalneLix
{
    /// <summary>
    /// Marks a control that shows the Giotto switch.
    /// </summary>
    public interface ISwitch
    {
    }
}
