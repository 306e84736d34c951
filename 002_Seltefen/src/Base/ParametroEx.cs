using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using Seltefen.Models;
using Seltefen.Priv;

namespace Seltefen
{
    /// <summary>
    /// Base dei parametri derivati (ParametroEx_*): un valore calcolato da uno o piu' Parametro
    /// (ParaNameList) e riscritto su di essi con SetValore. Le sottoclassi derivano direttamente da
    /// questa classe, perche' GetParametroEXByName confronta il nome del tipo base.
    /// </summary>
    public class ParametroEx : IObserver, INotifyPropertyChanged, ISubject
    {
        public ParametroEx()
        {
        }

        #region Parametri collegati e livelli

        /// <summary>
        /// Nomi dei Parametro da cui dipende; il primo e' quello scritto per default.
        /// </summary>
        public List<string> ParaNameList { get; set; } = new List<string>();

        private object valueInternal;

        /// <summary>
        /// Valore calcolato; ogni assegnazione aggiorna le viste legate al valore.
        /// </summary>
        protected object ValueInternal
        {
            get { return valueInternal; }
            set
            {
                valueInternal = value;
                NotificaValore();
            }
        }

        public string ConversionModel { get; set; }

        public Dictionary<object, ComboboxItemDefinition> Options { get; set; }

        public EnumUserLevel VisibleUserLevel { get; set; }

        public EnumUserLevel EnabledUserLevel { get; set; }

        protected EnumUserLevel _userLevelOptions;
        protected string _languageCreate;

        /// <summary>
        /// Se vero le modifiche da interfaccia (trascinamento) non sono scritte subito.
        /// </summary>
        public bool DelayWriteIntoECU { get; set; }

        /// <summary>
        /// Legge dal database (DistributionComponentUIList) il livello di visibilita' del componente,
        /// con dflt se non definito.
        /// </summary>
        protected void CheckVisibleUserLevelDB(string codComponent, EnumUserLevel dflt)
        {
            DistributionComponentUI dcui = Dispaccio.Instance.DistributionComponentUIList.FirstOrDefault(x => x.CodComponent == codComponent);
            if (dcui != null && dcui.VisibleUserLevel > 0)
                VisibleUserLevel = (EnumUserLevel)dcui.VisibleUserLevel;
            else
                VisibleUserLevel = dflt;
        }

        /// <summary>
        /// Come CheckVisibleUserLevelDB, per il livello di abilitazione.
        /// </summary>
        protected void CheckEnabledUserLevelDB(string codComponent, EnumUserLevel dflt)
        {
            DistributionComponentUI dcui = Dispaccio.Instance.DistributionComponentUIList.FirstOrDefault(x => x.CodComponent == codComponent);
            if (dcui != null && dcui.EnabledUserLevel > 0)
                EnabledUserLevel = (EnumUserLevel)dcui.EnabledUserLevel;
            else
                EnabledUserLevel = dflt;
        }

        #endregion

        #region Membri ridefiniti dalle sottoclassi

        /// <summary>
        /// Si iscrive a ogni Parametro di ParaNameList, cosi' un loro cambio lo ricalcola, e
        /// calcola il valore.
        /// </summary>
        public virtual void Init()
        {
            foreach (string nome in ParaNameList)
            {
                Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(nome)?.Subscribe(this);
            }
            Calculate();
        }

        /// <summary>
        /// Di default il valore e' quello del primo Parametro di ParaNameList.
        /// </summary>
        protected virtual void Calculate()
        {
            if (ParaNameList.Count > 0)
                ValueInternal = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(ParaNameList[0])?.Value;
        }

        /// <summary>
        /// Di default scrive Key nel primo Parametro di ParaNameList; senza parametri il valore
        /// resta locale.
        /// </summary>
        public virtual void SetValore(object Key)
        {
            if (ParaNameList.Count > 0)
                Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(ParaNameList[0])?.UpdateValue(Key);
            else
                ValueInternal = Key;
        }

        /// <summary>
        /// Di default le opzioni sono quelle del primo Parametro di ParaNameList.
        /// </summary>
        public virtual void SetOptions()
        {
            if (ParaNameList.Count > 0)
            {
                Parametro p = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(ParaNameList[0]);
                if (p != null)
                {
                    p.SetOptions();
                    Options = p.Options;
                }
            }
        }

        private string description;

        /// <summary>
        /// Le sottoclassi assegnano un codice di traduzione; il getter restituisce il testo tradotto.
        /// </summary>
        public virtual string Description
        {
            get
            {
                if (description != null)
                    return Dispaccio.Instance.GetTranslation(description);
                if (ParaNameList.Count > 0)
                    return Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(ParaNameList[0])?.Description ?? string.Empty;
                return string.Empty;
            }
            set { description = value; }
        }

        /// <summary>
        /// Il valore calcolato; una scrittura (anche dal binding TwoWay) passa da SetValore.
        /// </summary>
        public virtual object Value
        {
            get { return ValueInternal; }
            set { SetValore(value); }
        }

        public virtual bool ValueBool
        {
            get { return Parametro.Numero(Value) != 0; }
            set { SetValore(value); }
        }

        /// <summary>
        /// Il valore come numero (0 se non numerico, per esempio "---"). Con DelayWriteIntoECU la
        /// scrittura parte solo a trascinamento fermo.
        /// </summary>
        public virtual double ValueDouble
        {
            get { return Parametro.Numero(Value); }
            set
            {
                if (DelayWriteIntoECU)
                    ScriviDopo(value);
                else
                    SetValore(value);
            }
        }

        /// <summary>
        /// Il valore come testo; i modelli "milli-intero2" e "mBar-Bar" lo mostrano in millesimi
        /// con due decimali (3500 diventa "3.50").
        /// </summary>
        public virtual string ValueMeasure
        {
            get
            {
                object valore = Value;
                if (valore == null)
                    return string.Empty;
                if ((ConversionModel == "milli-intero2" || ConversionModel == "mBar-Bar") && Parametro.EUnNumero(valore))
                    return (Parametro.Numero(valore) / 1000).ToString("0.00");
                return valore.ToString();
            }
        }

        public virtual KeyValuePair<object, ComboboxItemDefinition> SelectedValue
        {
            get
            {
                object valore = Value;
                if (Options == null || valore == null)
                    return default(KeyValuePair<object, ComboboxItemDefinition>);
                return Options.FirstOrDefault(x => x.Key.ToString() == valore.ToString());
            }
            set { SetValore(value.Key); }
        }

        /// <summary>
        /// Di default esiste se la centralina ha il primo Parametro di ParaNameList.
        /// </summary>
        public virtual bool Exist
        {
            get
            {
                if (ParaNameList.Count == 0)
                    return true;
                Parametro p = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(ParaNameList[0]);
                return p != null && p.Exist;
            }
        }

        public virtual bool Enabled
        {
            get { return Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnabledUserLevel; }
        }

        public virtual bool Visible
        {
            get { return Exist && Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= VisibleUserLevel; }
        }

        /// <summary>
        /// Richiamato dai Parametro osservati: ricalcola, aggiorna le viste, solleva OnChange e
        /// avvisa i propri osservatori.
        /// </summary>
        public virtual void ForceUPropertyChangedEvent()
        {
            Calculate();
            NotificaValore();
            foreach (string nome in new[] { "Description", "Enabled", "Visible" })
            {
                PropertyChangedCustom(nome);
            }
            OnChange?.Invoke(this, EventArgs.Empty);
            Notify();
        }

        #endregion

        #region Notifiche

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler OnChange;

        protected void PropertyChangedCustom(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Le viste rileggono le opzioni e la scelta corrente.
        /// </summary>
        protected void ForceUpdateOptions()
        {
            PropertyChangedCustom("Options");
            PropertyChangedCustom("SelectedValue");
        }

        /// <summary>
        /// Le viste rileggono il colore (Brush, dichiarato dalle sottoclassi).
        /// </summary>
        protected void ForceUpdateColors()
        {
            PropertyChangedCustom("Brush");
        }

        private void NotificaValore()
        {
            foreach (string nome in new[] { "Value", "ValueBool", "ValueDouble", "ValueMeasure", "SelectedValue" })
            {
                PropertyChangedCustom(nome);
            }
        }

        /// <summary>
        /// Attesa dopo l'ultima modifica prima della scrittura, con DelayWriteIntoECU.
        /// </summary>
        private const int RitardoScritturaMs = 500;
        private Timer timerScrittura;
        private object valoreInAttesa;

        private void ScriviDopo(object valore)
        {
            valoreInAttesa = valore;
            if (timerScrittura == null)
                timerScrittura = new Timer(x => SetValore(valoreInAttesa), null, RitardoScritturaMs, Timeout.Infinite);
            else
                timerScrittura.Change(RitardoScritturaMs, Timeout.Infinite);
        }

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

        #endregion
    }
}
