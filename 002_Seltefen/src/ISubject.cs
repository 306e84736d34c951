/*
 * Internal contract to subscribe, unsubscribe and notify IObserver objects.
 */
namespace Seltefen {
    internal interface ISubject {
        void Subscribe(IObserver observer);
        void Unsubscribe(IObserver observer);
        void Notify();
    }
}
