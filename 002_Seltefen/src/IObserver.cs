/*
 * One-method contract for the objects that ISubject subscribes and notifies.
 */
namespace Seltefen {
    public interface IObserver {
        void ForceUPropertyChangedEvent();
    }
}
