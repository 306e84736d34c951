using Seltefen.Common;
using Seltefen.Models;
using System;
using System.Data;
using System.Linq;
using System.Drawing;

namespace Seltefen.Priv
{
    /// <summary>
    /// Base for the user interface hooks. Almost every member is an empty virtual default, so a
    /// call does nothing unless a derived class overrides it. The only built-in logic is the ARGB
    /// colour conversion.
    /// </summary>
    public class CommonUse
    {

        #region Proprietà

        /// <summary>
        /// Permette la chiusura dell'avviso se possibile
        /// </summary>
        public bool CanCloseUpdateMessage { get; set; }

        #endregion

        #region Metodi

        /// <summary>
        /// Esegue comando secondo le direttive date dal comando
        /// </summary>
        /// <param name="parametro"></param>
        public virtual void ExecuteCommand(object parametro)
        {

        }


        /// <summary>
        /// Apre una finestra (di norma Dialog) indicata dal nome passato
        /// </summary>
        /// <param name="formName"></param>
        public virtual void OpenFormDialog(string formName)
        {

        }


        /// <summary>
        /// Visualizza messaggio a schermo non bloccante
        /// </summary>
        public virtual void AlertMSGShow(string text, bool closeButton)
        {

        }

        /// <summary>
        /// Visualizza messaggio a schermo non bloccante, con il pulsante di chiusura
        /// </summary>
        public virtual void AlertMSGShow(string text)
        {
            AlertMSGShow(text, true);
        }

        /// <summary>
        /// Funzione della distribuzione in uso per il menu o la funzione indicata, nella versione
        /// valida per il firmware in uso: la riga del firmware piu' recente non successivo a quello
        /// in uso (senza firmware in uso, la prima). Null se la distribuzione non la prevede.
        /// </summary>
        public virtual DistributionFunction FindDistributionFunction(string menuOrFunc)
        {
            Dispaccio d = Dispaccio.Instance;
            Firmware inUse = d.ViewModelOneInstance?.FirmManager?.FirmwareInUse;
            var rows = d.Rep.Data.DistributionFunctions
                .Where(x => x.CodDistribution == d.DistributionInUse.CodDistribution && x.CodFunction == menuOrFunc)
                .OrderBy(x => x.Firmware?.Date ?? DateTime.MinValue)
                .ToList();
            if (inUse == null)
            {
                return rows.FirstOrDefault();
            }
            return rows.LastOrDefault(x => x.Firmware == null || x.CodFirmware == inUse.CodFirmware || x.Firmware.Date <= inUse.Date);
        }



        /// <summary>
        /// Chiude il messaggio a schermo non bloccante
        /// </summary>
        public virtual void AlertMSGClose()
        {

        }

        /// <summary>
        /// Visualizza messaggio a schermo non bloccante
        /// </summary>
        public virtual void UpdateMSGShow()
        {

        }



        /// <summary>
        /// Chiude il messaggio a schermo non bloccante
        /// </summary>
        public virtual void UpdateMSGClose()
        {

        }

        /// <summary>
        /// Forza il lancio del comando UC di sblocco 
        /// </summary>
        /// <param name="c">code</param>
        /// <param name="v">value</param>
        public virtual void UnlokCode(string c, string v, EnumUserLevel toGo)
        {

        }

        /// <summary>
        /// Forza il lancio del comando di aggiornamento di finestra principale 
        /// </summary>
        public virtual void RefreshMainWindow(bool forced)
        {
        }


        /// <summary>
        /// Forza il lancio del comando di aggiornamento di finestra indicata per il nome
        /// </summary>
        public virtual void RefreshWindow(string wName, bool forced)
        {
        }


        /// <summary>
        /// Visualizza messaggio a schermo bloccante 
        /// </summary>
        public virtual bool RequestConfirmMSGShow(string text)
        {
            // Without an override the request counts as not confirmed, so callers take the
            // negative branch.
            return false;
        }


        /// <summary>
        /// Visualizza messaggio a schermo bloccante con x pulsanti
        /// </summary>
        public virtual bool RequestConfirmMSGShow(string text, int btnType)
        {
            // The button layout is ignored here and the default answer is always false.
            return false;
        }


        /// <summary>
        /// Visualizza messaggio a schermo bloccante con x pulsanti
        /// </summary>
        public virtual int RequestConfirmCancelMSGShow(string text)
        {
            // Without an override the answer is always 0, whatever the text.
            return 0;
        }

        /// <summary>
        /// Visualizza messaggio a schermo con tabella.
        /// </summary>
        /// <returns></returns>
        public virtual bool RequestConfirmMSGTableShow(string text, DataTable dt, int btnType)
        {
            // The table is not shown and the default answer is always false.
            return false;
        }

        /// <summary>
        /// Cancellazione delle istanze e del binding con i valori presenti nell'oggetto.
        /// Obbligatoria per continuare il discorso con l'sdk di test
        /// </summary>
        /// <param name="v"></param>
        public virtual void BindingsClear(object v)
        {

        }


        /// <summary>
        /// Visualizzazione messaggio di attesa con barra di progresso
        /// </summary>
        /// <param name="text"></param>
        /// <param name="closeButton"></param>
        /// <param name="progMax"></param>
        public virtual void MessageProgressShow(string text, bool closeButton, int progMax)
        {

        }

        /// <summary>
        /// Aggiornamento testo e valore barra di progresso (max rimane invariato)
        /// </summary>
        /// <param name="text"></param>
        /// <param name="closeButton"></param>
        /// <param name="progVal"></param>
        public virtual void MessageProgressUpdate(string text, bool closeButton, int progVal)
        {

        }

        /// <summary>
        /// Ricerca la presenza del sistema di distribuzione dati
        /// </summary>
        public virtual void BindingsSetLoopMessage()
        {

        }

        /// <summary>
        /// Creazione cartelle di lavoro di SELTEFEN
        /// </summary>
        public virtual void CreatePath()
        {

        }

        /// <summary>
        /// Converte il codice ARGB in colore
        /// </summary>
        /// <param name="argb"></param>
        /// <returns></returns>
        public virtual object GetColorFromARGB(string argb)
        {
            // recupero colore esadecimale
            var ex = argb.ToString();
            // Only one leading '#' is stripped, so "FF102030" and "#FF102030" give the same
            // colour. A null argument fails at ToString(), and an empty string makes Substring
            // throw before any conversion.
            if (ex.Substring(0, 1) == "#")
                ex = ex.Substring(1);

            // converto in colore
            var cols = SELTEFENConvert.StringHexToArrByte(ex);
            // The first four bytes are taken as alpha, red, green, blue, in that order. For
            // example, "#FF102030" gives A=255, R=16, G=32, B=48 if the helper yields one byte per
            // hex pair. Fewer than four entries makes the indexing fail, and any bytes past the
            // fourth are ignored. The colour is returned boxed as object.
            return Color.FromArgb(cols[0], cols[1], cols[2], cols[3]);

        }

        /// <summary>
        /// This overload closes the window without passing a result. Use the two-argument overload
        /// when the modal has to return a value.
        /// </summary>
        public virtual void CloseWindow(string formName)
        {
        }

        /// <summary>
        /// Chiudi il modal ritornando un valore indicato
        /// </summary>
        /// <param name="formName"></param>
        /// <param name="risultato"></param>
        public virtual void CloseWindow(string formName, string risultato)
        {
        }

        /// <summary>
        /// Richiede lettura pressione
        /// </summary>
        public virtual void RequestPressureReading()
        {
        }

        /// <summary>
        /// Richiede beep per indicare pressione
        /// </summary>
        /// <param name="freq"></param>
        /// <param name="lenght"></param>
        public virtual void PlayBeep(int freq, int lenght)
        {
        }

        
        /// <summary>
        /// Imposta titolo del main window
        /// </summary>
        public virtual void SetMainWindowTitle()
        {
        }

        /// <summary>
        /// Focalizza main window da UC
        /// </summary>
        public virtual void FocusMain()
        {
        }


        /// <summary>
        /// Chiude il software 
        /// </summary>
        public virtual void CloseSoftware()
        {
        }

        /// <summary>
        /// Controlla la batteria e ritorna l'esito del controllo
        /// </summary>
        /// <returns>
        /// false = batteria NON OK e forza un messaggio di notifica
        /// true = batteria OK</returns>
        public virtual bool CheckBatteryForUpdate()
        {
            // in produzione dovrà per forza essere sovrascritto::Software
            return false;
        }

        #endregion


       
    }
}
