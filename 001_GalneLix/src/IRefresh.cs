namespace GalneLix
{
    /// <summary>
    /// A window or control that redraws itself from the current data.
    /// </summary>
    public interface IRefresh
    {
        void Refresh();
    }
}
