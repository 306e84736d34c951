/*
 * Holds seven integer values, including bounds, plus a display string, and reports every real
 * change through two events so that WPF bindings and any OnChange subscriber can react. Each
 * setter ignores a value equal to the current one, stores the new value, raises OnChange and then
 * raises PropertyChanged with the property's name. No setter compares one value with another, so
 * Val can be set to 8000 while ValMax stays 7000.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace Seltefen
{
    public class AutotuneInjectorSize : INotifyPropertyChanged
    {
        #region Properties
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raised before PropertyChanged on every effective change, and always with null event
        /// arguments, so handlers must not read e and can only tell what changed by inspecting the
        /// object.
        /// </summary>
        public event EventHandler OnChange;

        public int ValMax
        {
            get
            { return valMax; }
            set
            {
                // Equal values return early, so assigning 4000 to a new instance raises neither
                // event.
                if (value == valMax)
                    return;
                valMax = value;
                OnChange?.Invoke(this, null);
                // The name is a literal and must match the property name exactly, or bindings to
                // this property will not refresh.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ValMax"));
            }
        }
        public int ValMin
        {
            get { return valMin; }
            set
            {
                if (value == valMin)
                    return;
                valMin = value;
                OnChange?.Invoke(this, null);
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ValMin"));
            }
        }
        public int GialMax
        {
            get { return gialMax; }
            set
            {
                if (value == gialMax)
                    return;
                gialMax = value;
                OnChange?.Invoke(this, null);
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("GialMax"));
            }
        }
        public int GialMin
        {
            get { return gialMin; }
            set
            {
                if (value == gialMin)
                    return;
                gialMin = value;
                OnChange?.Invoke(this, null);
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("GialMin"));
            }
        }
        public int LimMax
        {
            get { return limMax; }
            set
            {
                if (value == limMax)
                    return;
                limMax = value;
                OnChange?.Invoke(this, null);
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("LimMax"));
            }
        }
        public int LimMin
        {
            get { return limMin; }
            set
            {
                if (value == limMin)
                    return;
                limMin = value;
                OnChange?.Invoke(this, null);
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("LimMin"));
            }
        }
        public int Val
        {
            get { return val; }
            set {
                if (value == val)
                    return;
                val = value;
                OnChange?.Invoke(this, null);
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Val")); 
            }
        }
        public string StrVal
        {
            get {
                    return strVal; }
            set
            {
                // String == compares contents, so assigning a different string instance that
                // equals "---" raises nothing.
                if (value == strVal)
                    return;
                strVal = value;
                OnChange?.Invoke(this, null);
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("StrVal")); 
            }
        }
        #endregion

        #region Fields
        /// <summary>
        /// These are the starting values until a setter runs, and creating the object raises no
        /// events because the fields are set directly.
        /// </summary>
        int valMax = 7000, valMin = 1000, gialMax = 500, gialMin = 250, limMax = 6000, limMin = 2000, val = 4000;
        string strVal = "---";
        #endregion
        public AutotuneInjectorSize()
        {
        }
    }
}
