namespace GalneLix
{
    /// <summary>
    /// Marks a control that shows the square Giotto switch.
    /// </summary>
    public interface ISwitchSquare
    {
    }
}
