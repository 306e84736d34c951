namespace Seltefen.Priv
{
    /// <summary>
    /// An operation waiting in the communication engine's queue (OperationsToDo); the screens
    /// look at its type to hold back edits while it is pending.
    /// </summary>
    public class Operation
    {
        public enum OpTypeEnum
        {
            ReadOne,
            WMAP,
            CLEAR_ERRORS,
            IO_Flash,
            SCRIVO,
        }

        public OpTypeEnum OpType { get; set; }
    }
}
