using System;
using System.Collections.Generic;
using System.ComponentModel;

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

        protected object ValueInternal { get; set; }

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
            throw new NotImplementedException();
        }

        /// <summary>
        /// Come CheckVisibleUserLevelDB, per il livello di abilitazione.
        /// </summary>
        protected void CheckEnabledUserLevelDB(string codComponent, EnumUserLevel dflt)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region Membri ridefiniti dalle sottoclassi

        public virtual void Init()
        {
            throw new NotImplementedException();
        }

        protected virtual void Calculate()
        {
            throw new NotImplementedException();
        }

        public virtual void SetValore(object Key)
        {
            throw new NotImplementedException();
        }

        public virtual void SetOptions()
        {
            throw new NotImplementedException();
        }

        private string description;

        /// <summary>
        /// Le sottoclassi assegnano un codice di traduzione; il getter restituisce il testo tradotto.
        /// </summary>
        public virtual string Description
        {
            get { throw new NotImplementedException(); }
            set { description = value; }
        }

        public virtual object Value
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public virtual bool ValueBool
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public virtual double ValueDouble
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public virtual string ValueMeasure
        {
            get { throw new NotImplementedException(); }
        }

        public virtual KeyValuePair<object, ComboboxItemDefinition> SelectedValue
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public virtual bool Exist
        {
            get { throw new NotImplementedException(); }
        }

        public virtual bool Enabled
        {
            get { throw new NotImplementedException(); }
        }

        public virtual bool Visible
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Richiamato dai Parametro osservati: ricalcola e notifica.
        /// </summary>
        public virtual void ForceUPropertyChangedEvent()
        {
            throw new NotImplementedException();
        }

        #endregion

        #region Notifiche

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler OnChange;

        protected void PropertyChangedCustom(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        protected void ForceUpdateOptions()
        {
            throw new NotImplementedException();
        }

        protected void ForceUpdateColors()
        {
            throw new NotImplementedException();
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
