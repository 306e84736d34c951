/*
 * Checks that MessageParameter tells a subscribed observer of a value change once, skips a
 * repeated unforced call and tells it again when forced.
 */
using Seltefen.Models;
using Xunit;

namespace Seltefen.Tests
{
    public class MessageParameterTests
    {
        private class Osservatore : IObserver
        {
            /// <summary>
            /// Counts the calls the parameter makes to this observer.
            /// </summary>
            public int Avvisi;

            public void ForceUPropertyChangedEvent()
            {
                Avvisi++;
            }
        }

        [Fact]
        public void AValueChangeReachesTheObserversOnceUnlessForced()
        {
            var mp = new MessageParameter { CodMessage = "MSG_TEST", CodParameter = "N_CIL", Length = 1 };
            var osservatore = new Osservatore();
            mp.Subscribe(osservatore);

            // Offline the staged value becomes the current one.
            mp.paraValueFromPC = 4;
            mp.ImpostaNuovoValore();
            mp.DoChangeEvent(false);
            mp.DoChangeEvent(false);
            Assert.Equal(4, mp.Valore);
            Assert.Equal(1, osservatore.Avvisi);

            // Forcing notifies though the value has not changed since.
            mp.DoChangeEvent(true);
            Assert.Equal(2, osservatore.Avvisi);
        }
    }
}
