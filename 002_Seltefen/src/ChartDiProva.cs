/*
 * Collects timed samples, each tagged with a sender id and a value, and pushes them to observers
 * through the IObservable pattern. InfoStatus wraps each reading in a ValueLine, stores it and
 * forwards it to the current observers. Subscribe first replays the stored samples to a new
 * observer and then returns a handle whose Dispose unregisters it. LastSample completes the
 * observers and empties the list, so later subscribers start with nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Seltefen
{
    public class ID
    {
       public string IDsender { get; set; }
    
        public double ValueChart { get; set; }
    }
    public class ValueLine 
    {
        private TimeSpan TimeChart
        {
            get; set;
        }
        private ID IDSenderChart = new ID();

        /// <summary>
        /// Outside the assembly, instances come only from ChartDiProva. Time has no setter, but the
        /// properties of the returned ID remain writable.
        /// </summary>
        internal ValueLine(TimeSpan time, string id, double value)
        {
            TimeChart = time;
            IDSenderChart.IDsender = id;
            IDSenderChart.ValueChart = value;
        }
        public TimeSpan Time
        {
            get { return TimeChart; }
        }
        public ID IDSender
        {
            get { return IDSenderChart; }
        }
    }
    
    public class ChartDiProva : IObservable<ValueLine>
    {
        public ChartDiProva()
        {
            observers = new List<IObserver<ValueLine>>();
            samples = new List<ValueLine>();
        }
        public IDisposable Subscribe(IObserver<ValueLine> observer)
        {
            //Called by an IObserver object to register itself with the IObservable object, which serves as a notification provider.

            // Check whether observer is already registered. If not, add it and send the samples collected so far.
            if (!observers.Contains(observer))
            {
                observers.Add(observer);
                foreach (var item in samples)
                {
                    observer.OnNext(item);
                }
            }
            // A handle is returned even for an observer that is already registered, and disposing
            // either handle removes its single entry.
            return new Unsubscriber<ValueLine>(observers, observer);
        }
        public void InfoStatus(TimeSpan tempo, string id, double valore)
        {
            ValueLine ev = new ValueLine(tempo, id, valore);

            // A zero or negative time, such as TimeSpan.Zero, drops the sample without storing it
            // or notifying anyone.
            if (tempo.Ticks > 0 && !samples.Contains(ev))
            {
                samples.Add(ev);
                // Send current value to every subscriber,
                foreach (IObserver<ValueLine> observer in observers)
                {
                    observer.OnNext(ev);
                }
            }
        }

        public void LastSample()
        {
            // The empty catch hides any exception from OnCompleted, and the first one ends the
            // loop, so later observers may not be completed. The samples are cleared either way,
            // and the observers stay registered.
            try
            {
                foreach (IObserver<ValueLine> observer in observers)
                {
                    observer.OnCompleted();
                }
            }
            catch { }
            samples.Clear();
        }

        private List<IObserver<ValueLine>> observers;
        public List<ValueLine> samples;

        // Nested Unsubscriber class
        //N.B. NESTED CLASS RICHIAMATA IN ChartDiProva.Subscribe
        internal class Unsubscriber<ValueLine> : IDisposable
        {
            /// <summary>
            /// Keeps the provider's own list rather than a copy, so Dispose removes the observer
            /// from future notifications. ValueLine here is a type parameter, which Subscribe binds
            /// to the ValueLine class.
            /// </summary>
            internal Unsubscriber(List<IObserver<ValueLine>> observers, IObserver<ValueLine> observer)
            {
                _observers = observers;
                _observer = observer;
            }

            public void Dispose()
            {
                // The check makes repeated Dispose calls harmless.
                if (_observers.Contains(_observer))
                {
                    _observers.Remove(_observer);
                }
                 
            }
            private List<IObserver<ValueLine>> _observers;
            private IObserver<ValueLine> _observer;
        }
    }
}
