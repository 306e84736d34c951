using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Seltefen
{
    /// <summary>
    /// Un parametro della centralina, legato per nome (ParameterName) al suo MessageParameter.
    /// ViewModelOne ne ha una proprieta' per parametro, con lo stesso nome. Value e' il valore
    /// grezzo; ValueBool, ValueDouble e ValueMeasure lo presentano; UpdateValue lo scrive.
    /// </summary>
    public class Parametro : INotifyPropertyChanged, ISubject
    {
        public Parametro(string parameterName)
        {
            ParameterName = parameterName;
        }

        #region Identita'

        /// <summary>
        /// Nome del parametro, uguale al nome della proprieta' in ViewModelOne.
        /// </summary>
        public string ParameterName { get; }

        public string CodParameter
        {
            get { throw new NotImplementedException(); }
        }

        public string CodTranslation
        {
            get { throw new NotImplementedException(); }
        }

        public string CodMessage
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Etichetta tradotta.
        /// </summary>
        public string Description
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// La centralina collegata ha il parametro.
        /// </summary>
        public bool Exist
        {
            get { throw new NotImplementedException(); }
        }

        public bool Enabled
        {
            get { throw new NotImplementedException(); }
        }

        public bool Visible
        {
            get { throw new NotImplementedException(); }
        }

        #endregion

        #region Valore

        /// <summary>
        /// Valore grezzo; un parametro di un byte restituisce un byte.
        /// </summary>
        public object Value
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public bool ValueBool
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public double ValueDouble
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Valore formattato con la sua unita' di misura.
        /// </summary>
        public string ValueMeasure
        {
            get { throw new NotImplementedException(); }
        }

        public object ValueConverted
        {
            get { throw new NotImplementedException(); }
        }

        public string DefaultValue
        {
            get { throw new NotImplementedException(); }
        }

        public object DefaultCurrentKitValue
        {
            get { throw new NotImplementedException(); }
        }

        public string ConversionModel
        {
            get { throw new NotImplementedException(); }
        }

        public double UmsConversion
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Prepara nel MessageParameter il valore da inviare con il prossimo messaggio.
        /// </summary>
        public object MessageParameterValueFromPC
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Se vero le modifiche da interfaccia (trascinamento) non sono scritte subito.
        /// </summary>
        public bool DelayWriteIntoECU { get; set; }

        public void UpdateValue(object v)
        {
            throw new NotImplementedException();
        }

        public void UpdateMessage()
        {
            throw new NotImplementedException();
        }

        public void ForceVisualUpdate()
        {
            throw new NotImplementedException();
        }

        #endregion

        #region Opzioni

        public Dictionary<object, ComboboxItemDefinition> Options { get; private set; }

        public KeyValuePair<object, ComboboxItemDefinition> SelectedValue
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public void SetOptions()
        {
            throw new NotImplementedException();
        }

        public void SetOptions(object currentValue)
        {
            throw new NotImplementedException();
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

        #endregion
    }
}
