/*
 * Three locking message states; None is 0, the default.
 */
namespace Seltefen
{
    public enum enumLockingMessageState
    {
        None,
        Request,
        Lock
    }
}
