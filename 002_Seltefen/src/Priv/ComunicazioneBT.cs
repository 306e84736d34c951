using System;

namespace Seltefen.Priv
{
    /// <summary>
    /// Motore di comunicazione su Bluetooth: aggiunge la ricerca dei dispositivi e la rimozione
    /// di un abbinamento; la fine della ricerca e' segnalata da OnFinishOttieniLista.
    /// </summary>
    public abstract class ComunicazioneBT : ComunicationBase
    {
        /// <summary>
        /// Cerca i dispositivi e aggiorna ViewModelOne.ListaDispositivi.
        /// </summary>
        public abstract void OttieniListaDispositivi();

        public abstract void RimuoviDispositivoAppaiato(string mac);

        public event EventHandler OnFinishOttieniLista;

        protected void DoOnFinishOttieniListaEvent()
        {
            OnFinishOttieniLista?.Invoke(this, EventArgs.Empty);
        }
    }
}
