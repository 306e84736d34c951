using System;
using System.Collections.Generic;

namespace Seltefen.Priv
{
    /// <summary>
    /// Motore di comunicazione con la centralina (Dispaccio.Instance.MotoreComunicazione):
    /// composizione dei frame, polling dei messaggi, letture e scritture di parametri e mappe,
    /// aggiornamento firmware. Le sottoclassi forniscono solo il trasporto (porta seriale,
    /// Bluetooth) con gli agganci astratti.
    /// </summary>
    public abstract class ComunicationBase : IDisposable
    {
        #region Trasporto (sottoclassi)

        /// <summary>
        /// Invia il frame, con tiB ms di pausa tra i byte.
        /// </summary>
        protected abstract EnumErrCom SendByte(byte[] msg, int tiB, ref string errMsg);

        /// <summary>
        /// Legge i byte disponibili (anche nessuno).
        /// </summary>
        protected abstract EnumErrCom ReadByte(ref byte[] msg, ref string errMsg);

        public abstract bool PortOpen();

        public abstract EnumErrCom ApriPorta(string port);

        public abstract EnumErrCom PortClose();

        #endregion

        #region Stato

        /// <summary>
        /// Scrive i frame nel log.
        /// </summary>
        public bool UseLog { get; set; }

        public EnumComunicationType ComunicationType { get; set; }

        public int ReconnectTryCounter { get; set; }

        /// <summary>
        /// Orologio usato per misurare i tempi della comunicazione.
        /// </summary>
        public TimerApi TimerApi { get; set; }

        /// <summary>
        /// Operazioni (mappe, flash) in attesa di esecuzione.
        /// </summary>
        public List<Operation> OperationsToDo { get; } = new List<Operation>();

        /// <summary>
        /// Timeout adattivo in discesa.
        /// </summary>
        public bool regulateTimeOutDown { get; set; }

        /// <summary>
        /// Ultima risposta ricevuta (decifrata).
        /// </summary>
        public byte[] msgReceived { get; set; }

        /// <summary>
        /// Frame pronto di richiesta della versione firmware.
        /// </summary>
        public byte[] MsgRequestFWVers
        {
            get { throw new NotImplementedException(); }
        }

        #endregion

        #region Connessione e polling

        /// <summary>
        /// Apre la sessione e identifica la centralina.
        /// </summary>
        public EnumErrCom ComunicationStart()
        {
            throw new NotImplementedException();
        }

        public void ComunicationStop(bool a = true)
        {
            throw new NotImplementedException();
        }

        public bool StartPollingProcess(bool a = true)
        {
            throw new NotImplementedException();
        }

        public bool StopPollingProcess(bool a = false)
        {
            throw new NotImplementedException();
        }

        public void GoOffline()
        {
            throw new NotImplementedException();
        }

        public void GoDemo(string subCmd)
        {
            throw new NotImplementedException();
        }

        public bool CheckHasFirmwareUpdate()
        {
            throw new NotImplementedException();
        }

        #endregion

        #region Messaggi

        /// <summary>
        /// Sospende il polling, invia il messaggio (o comando) indicato e ne attende la risposta.
        /// </summary>
        public EnumErrEsitoCmd ExecuteLockingMessage(string codMessageOrCommand, bool a2 = false, bool a3 = false)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Invia un frame gia' composto e ne mette la risposta in msgReceived.
        /// </summary>
        public EnumErrEsitoCmd DirecSendToECU(byte[] frame)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Come DirecSendToECU(byte[]), un carattere per byte.
        /// </summary>
        public EnumErrEsitoCmd DirecSendToECU(string frame)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Scrive subito un parametro, fuori dalla coda Plist.
        /// </summary>
        public void RichiestaAggiornamentoParametro(object value, string paramName)
        {
            throw new NotImplementedException();
        }

        public void RichiestaAggiornamentoMessaggio(string codMessage, bool a)
        {
            throw new NotImplementedException();
        }

        public void RichiestaAggiornamentoMessaggioGiotto(string codMessage, bool a)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region Mappe

        public void ReadMap(string codMap)
        {
            throw new NotImplementedException();
        }

        public void ReadMapAndAxis(string codMap)
        {
            throw new NotImplementedException();
        }

        public void WriteMap(string codMap, bool writeAll)
        {
            throw new NotImplementedException();
        }

        public void WriteMapLocking(string codMap, bool writeAll)
        {
            throw new NotImplementedException();
        }

        public void WriteAxis(string codMap)
        {
            throw new NotImplementedException();
        }

        public void WriteAxisLocking(string codMap, bool a)
        {
            throw new NotImplementedException();
        }

        public void EraseMap(string codMap)
        {
            throw new NotImplementedException();
        }

        public void RestoreMapandAxis(string codMap)
        {
            throw new NotImplementedException();
        }

        public void RestoreAxis(string codMap)
        {
            throw new NotImplementedException();
        }

        #endregion

        public virtual void Dispose()
        {
            throw new NotImplementedException();
        }
    }
}
