/*
 * Locking message states in order: None 0, Request 1, Lock 2.
 */
namespace Seltefen
{
    public enum EnumLockingMessageState
    {
        None = 0,
        Request = 1,
        Lock = 2
    }
}
