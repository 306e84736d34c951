using System.Collections.Generic;
using System.Linq;
using Seltefen.Common;
using Seltefen.Models;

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
        /// Invia le scritture in coda e svuota la coda, come Giotto.Execute: ogni nome diventa il
        /// suo MessageParameter (i valori EnumConstByte.UseValueFromDefaultFile/LoadedFile prendono
        /// il valore da file); in offline (Default) il valore e' applicato subito, altrimenti
        /// parte una richiesta di aggiornamento per ogni CodMessage, che il motore scrive e rilegge
        /// subito. skipDelay e virginreset non sono letti.
        /// </summary>
        public void Execute(bool showWaitMessage = true, bool skipDelay = false, bool virginreset = false)
        {
            Dispaccio d = Dispaccio.Instance;
            lock (thisLock)
            {
                if (PList.Count == 0)
                {
                    return;
                }
                if (showWaitMessage)
                {
                    d.CommonUseIntance.UpdateMSGShow();
                }

                bool offline = d.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.Default;
                List<string> codMessages = new List<string>();
                foreach (var item in PList)
                {
                    MessageParameter mp = d.GetMessageParameter(item.Key);
                    if (!mp.Exist())
                    {
                        continue;
                    }
                    // Un valore uguale a un marcatore vale come marcatore.
                    int marker = SELTEFENConvert.ToInt32(item.Value);
                    if (marker == (int)EnumConstByte.UseValueFromDefaultFile)
                    {
                        mp.paraValueFromPC = mp.ValoreFromDefaultFile;
                    }
                    else if (marker == (int)EnumConstByte.UseValueFromLoadedFile)
                    {
                        // Senza file caricato vale il file di default.
                        mp.paraValueFromPC = mp.ValoreFromLoadedFile ?? mp.ValoreFromDefaultFile;
                    }
                    else
                    {
                        mp.paraValueFromPC = item.Value;
                    }
                    if (offline)
                    {
                        mp.ImpostaNuovoValore();
                    }
                    if (!codMessages.Contains(mp.CodMessage))
                    {
                        codMessages.Add(mp.CodMessage);
                    }
                }

                if (offline)
                {
                    // Su una copia: gli eventi di cambio possono accodare altre scritture.
                    foreach (var item in PList.ToList())
                    {
                        MessageParameter mp = d.GetMessageParameter(item.Key);
                        if (mp.Exist())
                        {
                            mp.DoChangeEvent(true);
                            new Shared().TestInstallerData(mp);
                        }
                    }
                }
                else if (d.MotoreComunicazione != null)
                {
                    // Svuotata prima delle richieste, come in Giotto.Execute.
                    PList.Clear();
                    foreach (string codMessage in codMessages)
                    {
                        d.MotoreComunicazione.RichiestaAggiornamentoMessaggio(codMessage, true);
                    }
                }
                PList.Clear();
                if (showWaitMessage)
                {
                    d.CommonUseIntance.UpdateMSGClose();
                }
            }
        }

    }
}
