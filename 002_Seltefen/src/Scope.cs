using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Seltefen.Common;
using Seltefen.Models;
using Seltefen.Priv;

namespace Seltefen
{
    #region Scope
    /// <summary>
    /// Registratore dei dati (logger). Creandolo si aggiunge a ChartSeriesDataList una serie per
    /// ogni parametro il cui TAG contiene "#SCOPE#". In registrazione, ogni Periodo ms ScopeData
    /// riceve una riga: TickTime (TimeSpan trascorso) e, in una colonna col nome del parametro, il
    /// valore convertito di ogni serie. Start, Pause e Stop guidano la registrazione; allo Stop i
    /// campioni sono scritti (con lo schema) in Folders.LoggerFileTemp, il file che ScopeSave
    /// impacchetta nel .log. I marker segnano istanti della registrazione: uno all'avvio, uno allo
    /// stop e quelli rapidi (F12). Gli osservatori sono avvisati a ogni campione e a ogni cambio
    /// dei marker.
    /// </summary>
    public class Scope : ISubject
    {
        #region Marker
        /// <summary>
        /// Istante della registrazione (Value, sulla stessa scala di TickTime) con il suo testo;
        /// TickTimerApi e' l'ora del TimerApi della comunicazione, per ritrovarlo in rxtx.txt.
        /// </summary>
        public class Marker
        {
            public TimeSpan Value { get; set; }
            public string Comment { get; set; }
            public double TickTimerApi { get; set; }
            public string Type { get; set; }
        }

        private const string MarkerStart = "Start";
        private const string MarkerStop = "Stop";
        private const string MarkerRapid = "Rapid";
        #endregion

        #region Constructors
        /// <summary>
        /// parametri: i parametri fra cui cercare le serie (null: quelli della centralina in uso);
        /// serie: la lista a cui aggiungerle (null: ChartSeriesDataList). Le serie nuove hanno
        /// Loading a true: chi crea lo Scope lo rimette a false.
        /// </summary>
        public Scope(IEnumerable<Parameter> parametri = null, BindingList<ChartSeriesData> serie = null)
        {
            serieList = serie ?? Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList;
            if (parametri == null)
                parametri = Dispaccio.Instance.ParameterList.Where(x => x.TAG != null && x.TAG.Contains("#SCOPE#")
                    && Dispaccio.Instance.GetMessageParameter(x.Name) != null);

            ScopeData = new DataTable("ScopeData");
            ScopeData.Columns.Add("TickTime", typeof(TimeSpan));
            foreach (Parameter par in parametri.Where(x => x.TAG != null && x.TAG.Contains("#SCOPE#")))
            {
                ChartSeriesData cs = new ChartSeriesData();
                cs.Loading = true;
                cs.ParameterName = par.Name;
                cs.TradCod = par.CodTranslation;
                cs.TAG = par.TAG;
                cs.Count = serieList.Count;
                cs.Visible = true;
                serieList.Add(cs);
                ScopeData.Columns.Add(par.Name, typeof(double));
            }
            timer = new Timer(Campiona, null, Timeout.Infinite, Timeout.Infinite);
        }
        #endregion

        #region Declarations
        /// <summary>
        /// Periodo di campionamento in ms.
        /// </summary>
        private const int Periodo = 100;
        private readonly BindingList<ChartSeriesData> serieList;
        private readonly List<Marker> markers = new List<Marker>();
        private readonly List<IObserver> observers = new List<IObserver>();
        private readonly Timer timer;
        /// <summary>
        /// Tiene insieme ScopeData e il file temporaneo: lo prendono il campionamento, lo Stop e
        /// ScopeSave quando legge il file.
        /// </summary>
        public readonly object ObLock = new object();
        /// <summary>
        /// Tempo trascorso della registrazione; si ferma in pausa e allo stop, si azzera con Clear.
        /// </summary>
        public readonly Stopwatch stopWatch = new Stopwatch();
        #endregion

        #region Properties
        public DataTable ScopeData { get; private set; }
        public bool IsRunning { get; private set; }
        public bool Pausa { get; private set; }
        /// <summary>
        /// Righe registrate dall'ultimo Clear.
        /// </summary>
        public int CounterTick { get; set; }
        /// <summary>
        /// Copia dei marker, in ordine di inserimento.
        /// </summary>
        public IEnumerable<Marker> Markers
        {
            get
            {
                lock (markers)
                    return markers.ToArray();
            }
        }
        /// <summary>
        /// Vero quando il file caricato ha serie diverse da quelle della centralina in uso; allora
        /// MaskLoad e' la mascheratura del file.
        /// </summary>
        public bool LoadedMessageChanged { get; set; }
        public Masking MaskLoad { get; set; }
        public event EventHandler LoadDoneEvent;
        #endregion

        #region Methods
        /// <summary>
        /// Avvia la registrazione, o la riprende dalla pausa. Una registrazione nuova parte vuota,
        /// con il marker di avvio.
        /// </summary>
        public void Start()
        {
            if (IsRunning)
                return;
            if (!Pausa)
            {
                Clear();
                MarkerAdd(TimeSpan.Zero, MarkerStart, MarkerStart);
            }
            lock (ObLock)
            {
                IsRunning = true;
                Pausa = false;
                stopWatch.Start();
            }
            timer.Change(0, Periodo);
        }

        public void Pause()
        {
            if (!IsRunning)
                return;
            timer.Change(Timeout.Infinite, Timeout.Infinite);
            lock (ObLock)
            {
                IsRunning = false;
                Pausa = true;
                stopWatch.Stop();
            }
            Notify();
        }

        /// <summary>
        /// Chiude la registrazione in corso (o in pausa) con il marker di stop e scrive i campioni
        /// nel file temporaneo. Il tempo trascorso resta, cosi' si sa che c'e' una registrazione.
        /// </summary>
        public void Stop()
        {
            timer.Change(Timeout.Infinite, Timeout.Infinite);
            bool registrava;
            lock (ObLock)
            {
                registrava = IsRunning || Pausa;
                IsRunning = false;
                Pausa = false;
                stopWatch.Stop();
            }
            if (registrava)
            {
                MarkerAdd(stopWatch.Elapsed, MarkerStop, MarkerStop);
                lock (ObLock)
                    ScopeData.WriteXml(Dispaccio.Instance.Folders.LoggerFileTemp, XmlWriteMode.WriteSchema);
            }
            Notify();
        }

        /// <summary>
        /// Toglie campioni, marker, tempo trascorso e file temporaneo; le serie restano.
        /// </summary>
        public void Clear()
        {
            timer.Change(Timeout.Infinite, Timeout.Infinite);
            lock (ObLock)
            {
                IsRunning = false;
                Pausa = false;
                ScopeData.Clear();
                CounterTick = 0;
                stopWatch.Reset();
                if (File.Exists(Dispaccio.Instance.Folders.LoggerFileTemp))
                    File.Delete(Dispaccio.Instance.Folders.LoggerFileTemp);
            }
            lock (markers)
                markers.Clear();
            Notify();
        }

        /// <summary>
        /// Marker rapido (F12) all'istante corrente, numerato fra i rapidi.
        /// </summary>
        public void MarkerAddRapid()
        {
            int n;
            lock (markers)
                n = markers.Count(x => x.Type == MarkerRapid) + 1;
            MarkerAdd(stopWatch.Elapsed, "M" + n.ToString(), MarkerRapid);
        }

        private void MarkerAdd(TimeSpan value, string comment, string type)
        {
            Marker marker = new Marker();
            marker.Value = value;
            marker.Comment = comment;
            marker.Type = type;
            marker.TickTimerApi = Dispaccio.Instance.MotoreComunicazione?.TimerApi?.AbsoluteTimemSec ?? 0;
            lock (markers)
                markers.Add(marker);
            Notify();
        }

        public void MarkerRemove(Marker marker)
        {
            lock (markers)
                markers.Remove(marker);
            Notify();
        }

        /// <summary>
        /// Un campione: la riga di ScopeData con il valore convertito di ogni serie registrata
        /// (0 se il parametro non c'e' o non si legge); ogni valore allarga la scala della sua
        /// unita' (SetRange).
        /// </summary>
        private void Campiona(object stato)
        {
            Dictionary<ChartSeriesData, double> valori = new Dictionary<ChartSeriesData, double>();
            lock (ObLock)
            {
                if (!IsRunning)
                    return;
                DataRow riga = ScopeData.NewRow();
                riga["TickTime"] = stopWatch.Elapsed;
                foreach (ChartSeriesData cs in serieList)
                {
                    if (!ScopeData.Columns.Contains(cs.ParameterName))
                        continue;
                    double valore = 0;
                    try
                    {
                        Parametro par = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(cs.ParameterName);
                        if (par != null)
                            valore = SELTEFENConvert.ToDouble(par.ValueConverted);
                    }
                    catch (Exception)
                    {
                    }
                    riga[cs.ParameterName] = valore;
                    valori[cs] = valore;
                }
                ScopeData.Rows.Add(riga);
                CounterTick++;
            }
            // Fuori dal lock: SetRange avvisa chi guarda la scala.
            foreach (KeyValuePair<ChartSeriesData, double> v in valori)
                v.Key.SetRange(v.Value);
            Notify();
        }

        /// <summary>
        /// LogFileLoader mette i marker del file al posto di quelli presenti.
        /// </summary>
        internal void MarkersLoad(IEnumerable<Marker> caricati)
        {
            lock (markers)
            {
                markers.Clear();
                markers.AddRange(caricati);
            }
            Notify();
        }

        /// <summary>
        /// Chiamato da LogFileLoader a caricamento finito.
        /// </summary>
        internal void LoadDone()
        {
            LoadDoneEvent?.Invoke(this, EventArgs.Empty);
        }

        public void Subscribe(IObserver observer)
        {
            lock (observers)
                if (!observers.Contains(observer)) observers.Add(observer);
        }

        public void Unsubscribe(IObserver observer)
        {
            lock (observers)
                observers.Remove(observer);
        }

        public void Notify()
        {
            IObserver[] lista;
            lock (observers)
                lista = observers.ToArray();
            foreach (IObserver o in lista) o.ForceUPropertyChangedEvent();
        }
        #endregion
    }
    #endregion
}
