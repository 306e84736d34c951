using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using Seltefen.Common;
using Seltefen.Models;
using Seltefen.Priv;

namespace Seltefen
{
    /// <summary>
    /// Un parametro della centralina, legato per nome (ParameterName) al suo MessageParameter.
    /// ViewModelOne ne ha una proprieta' per parametro, con lo stesso nome. Value e' il valore
    /// grezzo; ValueBool, ValueDouble e ValueMeasure lo presentano; UpdateValue lo scrive.
    /// Osserva il suo MessageParameter: a ogni cambio notifica le viste, OnChange e i suoi
    /// osservatori (i ParametroEx iscritti).
    /// </summary>
    public class Parametro : INotifyPropertyChanged, ISubject, IObserver
    {
        /// <summary>
        /// Attesa dopo l'ultima modifica prima della scrittura, con DelayWriteIntoECU.
        /// </summary>
        private const int RitardoScritturaMs = 500;

        private readonly MessageParameter messageParameter;
        private readonly Parameter parameter;
        private Timer timerScrittura;
        private object valoreInAttesa;

        public Parametro(string parameterName)
        {
            ParameterName = parameterName;
            messageParameter = Dispaccio.Instance.GetMessageParameter(parameterName);
            parameter = messageParameter?.Parameter ?? Dispaccio.Instance.ParameterList.FirstOrDefault(x => x.Name == parameterName);
            messageParameter?.Subscribe(this);
            SetOptions();
        }

        #region Identita'

        /// <summary>
        /// Nome del parametro, uguale al nome della proprieta' in ViewModelOne.
        /// </summary>
        public string ParameterName { get; }

        public string CodParameter
        {
            get { return parameter?.CodParameter; }
        }

        public string CodTranslation
        {
            get { return parameter?.CodTranslation; }
        }

        public string CodMessage
        {
            get { return messageParameter?.CodMessage; }
        }

        /// <summary>
        /// Etichetta tradotta.
        /// </summary>
        public string Description
        {
            get
            {
                if (!string.IsNullOrEmpty(CodTranslation))
                    return Dispaccio.Instance.GetTranslation(CodTranslation);
                return parameter?.Description ?? ParameterName;
            }
        }

        /// <summary>
        /// La centralina collegata ha il parametro.
        /// </summary>
        public bool Exist
        {
            get { return messageParameter.Exist(); }
        }

        public bool Enabled
        {
            get { return Exist; }
        }

        public bool Visible
        {
            get { return Exist; }
        }

        #endregion

        #region Valore

        /// <summary>
        /// Valore grezzo; un parametro di un byte restituisce un byte.
        /// </summary>
        public object Value
        {
            get
            {
                object valore = messageParameter?.Valore;
                if (valore != null && messageParameter.Length == 1 && !(valore is byte))
                {
                    // One-byte parameters are unboxed as (byte)p.Value by their callers.
                    return (byte)SELTEFENConvert.ToInt32(valore);
                }
                return valore;
            }
            set { UpdateValue(value); }
        }

        public bool ValueBool
        {
            get { return Numero(Value) != 0; }
            set { UpdateValue(value); }
        }

        public double ValueDouble
        {
            get { return Numero(Value); }
            set
            {
                if (DelayWriteIntoECU)
                    ScriviDopo(value);
                else
                    UpdateValue(value);
            }
        }

        /// <summary>
        /// Valore formattato con la sua unita' di misura: il testo dell'opzione se il parametro ha
        /// una lista di valori, altrimenti il valore convertito nel formato della misura.
        /// </summary>
        public string ValueMeasure
        {
            get
            {
                object valore = Value;
                if (valore == null)
                    return string.Empty;
                if (Options != null && Options.Count > 0)
                {
                    var opzione = Options.FirstOrDefault(x => x.Key.ToString() == valore.ToString());
                    if (opzione.Key != null)
                        return opzione.Value.Value;
                }
                Measure misura = Misura;
                if (misura == null || !EUnNumero(valore))
                    return valore.ToString();
                return SELTEFENConvert.ToDouble(ValueConverted).ToString(string.IsNullOrEmpty(misura.Format) ? "0.##" : misura.Format);
            }
        }

        /// <summary>
        /// Valore grezzo per la conversione della misura (UmsConversion).
        /// </summary>
        public object ValueConverted
        {
            get
            {
                object valore = Value;
                if (!EUnNumero(valore))
                    return valore;
                return Numero(valore) * UmsConversion;
            }
        }

        public string DefaultValue
        {
            get { return parameter?.Default; }
        }

        /// <summary>
        /// Default del kit in uso (caricato in ValoreFromDefaultFile), altrimenti del database.
        /// </summary>
        public object DefaultCurrentKitValue
        {
            get { return messageParameter?.ValoreFromDefaultFile ?? DefaultValue; }
        }

        public string ConversionModel
        {
            get { return parameter?.ConversionModel; }
        }

        /// <summary>
        /// Fattore da valore grezzo a unita' mostrata (Measure.Conversion); 1 senza misura.
        /// </summary>
        public double UmsConversion
        {
            get
            {
                Measure misura = Misura;
                return (misura == null || misura.Conversion == 0) ? 1 : misura.Conversion;
            }
        }

        /// <summary>
        /// Prepara nel MessageParameter il valore da inviare con il prossimo messaggio.
        /// </summary>
        public object MessageParameterValueFromPC
        {
            get { return messageParameter?.paraValueFromPC; }
            set
            {
                if (messageParameter != null)
                    messageParameter.paraValueFromPC = value;
            }
        }

        /// <summary>
        /// Se vero le modifiche da interfaccia (trascinamento) non sono scritte subito.
        /// </summary>
        public bool DelayWriteIntoECU { get; set; }

        /// <summary>
        /// Scrive v nella centralina: in offline lo applica al MessageParameter e avvisa gli
        /// osservatori, in linea lo invia subito (fuori dalla coda Plist). v puo' essere un numero,
        /// un bool o il testo scritto dall'utente.
        /// </summary>
        public void UpdateValue(object v)
        {
            if (messageParameter == null)
                return;
            if (v is bool b)
                v = b ? 1 : 0;

            if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.Offline)
            {
                messageParameter.paraValueFromPC = v;
                messageParameter.ImpostaNuovoValore();
                messageParameter.DoChangeEvent(true);
            }
            else
            {
                Dispaccio.Instance.MotoreComunicazione.RichiestaAggiornamentoParametro(v, ParameterName);
            }
        }

        /// <summary>
        /// Invia il valore gia' preparato in paraValueFromPC.
        /// </summary>
        public void UpdateMessage()
        {
            if (messageParameter != null)
                UpdateValue(messageParameter.paraValueFromPC);
        }

        public void ForceVisualUpdate()
        {
            NotificaValore();
        }

        #endregion

        #region Opzioni

        public Dictionary<object, ComboboxItemDefinition> Options { get; private set; }

        public KeyValuePair<object, ComboboxItemDefinition> SelectedValue
        {
            get
            {
                object valore = Value;
                if (Options == null || valore == null)
                    return default(KeyValuePair<object, ComboboxItemDefinition>);
                return Options.FirstOrDefault(x => x.Key.ToString() == valore.ToString());
            }
            set { UpdateValue(value.Key); }
        }

        /// <summary>
        /// Opzioni dalla lista dei valori del parametro (Dispaccio.ParameterValuesList), in ordine
        /// di SortOrder: la chiave e' il valore, il testo e' il valore stesso.
        /// </summary>
        public void SetOptions()
        {
            // A new dictionary each time: the ParametroEx that took the previous one keep it.
            Options = new Dictionary<object, ComboboxItemDefinition>();
            foreach (ParameterValue pv in Dispaccio.Instance.ParameterValuesList.Where(x => x.ParameterName == ParameterName).OrderBy(x => x.SortOrder))
            {
                if (!Options.Keys.Any(k => k.ToString() == pv.Value))
                    Options.Add(pv.Value, new ComboboxItemDefinition(pv.Value));
            }
        }

        /// <summary>
        /// Come SetOptions, piu' currentValue se la lista non lo contiene, cosi' la scelta
        /// corrente si vede sempre.
        /// </summary>
        public void SetOptions(object currentValue)
        {
            SetOptions();
            if (currentValue != null && !Options.Keys.Any(k => k.ToString() == currentValue.ToString()))
                Options.Add(currentValue, new ComboboxItemDefinition(currentValue.ToString()));
        }

        #endregion

        #region Notifiche

        public event EventHandler OnChange;

        public event PropertyChangedEventHandler PropertyChanged;

        private readonly List<IObserver> observers = new List<IObserver>();

        public void Subscribe(IObserver observer)
        {
            if (!observers.Contains(observer)) observers.Add(observer);
        }

        public void Unsubscribe(IObserver observer)
        {
            observers.Remove(observer);
        }

        public void Notify()
        {
            foreach (IObserver o in observers.ToArray()) o.ForceUPropertyChangedEvent();
        }

        /// <summary>
        /// Richiamato dal MessageParameter a ogni cambio di valore: aggiorna le viste, solleva
        /// OnChange (sender = this) e avvisa gli osservatori.
        /// </summary>
        public void ForceUPropertyChangedEvent()
        {
            NotificaValore();
            OnChange?.Invoke(this, EventArgs.Empty);
            Notify();
        }

        private void NotificaValore()
        {
            foreach (string nome in new[] { "Value", "ValueBool", "ValueDouble", "ValueMeasure", "ValueConverted", "SelectedValue", "Exist", "Enabled", "Visible" })
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nome));
            }
        }

        #endregion

        #region Supporto

        /// <summary>
        /// Misura del parametro per la distribuzione in uso, o null.
        /// </summary>
        private Measure Misura
        {
            get
            {
                string codDistribution = Dispaccio.Instance.DistributionInUse?.CodDistribution;
                ParameterDistributionMeasure pdm = parameter?.ParameterDistributionMeasures?.FirstOrDefault(x => x.CodDistribution == codDistribution);
                if (pdm == null)
                    return null;
                return pdm.Measure ?? Dispaccio.Instance.MeasureList.FirstOrDefault(x => x.CodMeasure == pdm.CodMeasure);
            }
        }

        private void ScriviDopo(object valore)
        {
            valoreInAttesa = valore;
            if (timerScrittura == null)
                timerScrittura = new Timer(x => UpdateValue(valoreInAttesa), null, RitardoScritturaMs, Timeout.Infinite);
            else
                timerScrittura.Change(RitardoScritturaMs, Timeout.Infinite);
        }

        /// <summary>
        /// Il valore come numero; 0 se nullo o non numerico (per esempio "---").
        /// </summary>
        internal static double Numero(object valore)
        {
            if (valore is string s)
            {
                return double.TryParse(s, NumberStyles.Any, CultureInfo.CurrentCulture, out double d) ? d : 0;
            }
            return SELTEFENConvert.ToDouble(valore);
        }

        internal static bool EUnNumero(object valore)
        {
            if (valore == null)
                return false;
            if (valore is string s)
                return double.TryParse(s, NumberStyles.Any, CultureInfo.CurrentCulture, out double d);
            return valore is IConvertible && !(valore is bool);
        }

        #endregion
    }
}
