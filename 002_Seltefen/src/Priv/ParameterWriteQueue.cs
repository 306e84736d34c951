using System;
using System.Collections.Generic;

namespace Seltefen.Priv
{
    /// <summary>
    /// Coda delle scritture dei parametri (Dispaccio.Instance.Plist): Add accoda nome e valore,
    /// Execute li invia alla centralina, un messaggio per ogni CodMessage coinvolto (in offline li
    /// applica ai MessageParameter). Un nome aggiunto di nuovo sostituisce il valore precedente e
    /// passa in fondo.
    /// </summary>
    public class ParameterWriteQueue
    {
        /// <summary>
        /// Oggetto di lock della coda.
        /// </summary>
        public object thisLock = new object();

        /// <summary>
        /// Scritture in coda, nell'ordine di inserimento.
        /// </summary>
        public List<KeyValuePair<string, object>> PList { get; } = new List<KeyValuePair<string, object>>();

        public void Add(string parameterName, object value)
        {
            lock (thisLock)
            {
                PList.RemoveAll(x => x.Key == parameterName);
                PList.Add(new KeyValuePair<string, object>(parameterName, value));
            }
        }

        public void Clear()
        {
            lock (thisLock)
            {
                PList.Clear();
            }
        }

        /// <summary>
        /// Invia le scritture in coda e svuota la coda.
        /// </summary>
        public void Execute(bool showWaitMessage = true, bool skipDelay = false, bool virginreset = false)
        {
            throw new NotImplementedException();
        }
    }
}
