using System;
using System.ComponentModel;
using System.Linq;
using Seltefen.Models;
using Seltefen.Priv;

namespace Seltefen
{
    /// <summary>
    /// Punto dell'asse X della mappa di carburazione (giri motore), legato per nome
    /// (AxisRpm0..12, Da, A) alle viste; ForceUPropertyChangedEvent ne aggiorna i binding dopo un
    /// ricalcolo della mappa.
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

        /// <summary>
        /// Chiave in xAxisMapped: "Da" la prima, "A" l'ultima, "i" l'i-esimo punto visibile nella
        /// vista ridotta della mappa; -1 se il punto non c'e'.
        /// </summary>
        private int Chiave
        {
            get
            {
                Map map = Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (int)EnumMapType.Carburation);
                if (map == null || map.xAxisMapped.Count == 0)
                    return -1;
                if (Label == "Da")
                    return map.xAxisMapped.Keys.Min();
                if (Label == "A")
                    return map.xAxisMapped.Keys.Max();
                MapsData carburation = Dispaccio.Instance.ViewModelOneInstance.Carburation;
                if (carburation == null || !int.TryParse(Label, out int numero))
                    return -1;
                int chiave = carburation.GetRealColSmallMap(numero) - 1;
                return map.xAxisMapped.ContainsKey(chiave) ? chiave : -1;
            }
        }

        public object Value
        {
            get
            {
                int chiave = Chiave;
                if (chiave < 0)
                    return null;
                return Dispaccio.Instance.Maps.First(x => x.Type == (int)EnumMapType.Carburation).xAxisMapped[chiave];
            }
        }

        public string ValueMeasure
        {
            get
            {
                object valore = Value;
                return valore == null ? string.Empty : valore.ToString();
            }
        }

        public string Description
        {
            get { return Label; }
        }

        public bool Visible
        {
            get { return Chiave >= 0; }
        }

        public bool Enabled
        {
            get { return Chiave >= 0; }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void ForceUPropertyChangedEvent()
        {
            foreach (string nome in new[] { "Value", "ValueMeasure", "Visible", "Enabled" })
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nome));
            }
        }
    }
}
