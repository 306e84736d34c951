using System;
using System.ComponentModel;

namespace Seltefen
{
    /// <summary>
    /// Punto i dell'asse X della mappa di carburazione, legato per nome (AxisTinj0..12, Da, A)
    /// alle viste; ForceUPropertyChangedEvent ne aggiorna i binding dopo un ricalcolo della mappa.
    /// </summary>
    public class ParametroAxis_X : IObserver, INotifyPropertyChanged
    {
        public ParametroAxis_X(string label)
        {
            Label = label;
        }

        /// <summary>
        /// Indice ("0".."12") o estremo ("Da", "A") del punto sull'asse.
        /// </summary>
        public string Label { get; }

        public object Value
        {
            get { throw new NotImplementedException(); }
        }

        public string ValueMeasure
        {
            get { throw new NotImplementedException(); }
        }

        public string Description
        {
            get { throw new NotImplementedException(); }
        }

        public bool Visible
        {
            get { throw new NotImplementedException(); }
        }

        public bool Enabled
        {
            get { throw new NotImplementedException(); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void ForceUPropertyChangedEvent()
        {
            throw new NotImplementedException();
        }
    }
}
