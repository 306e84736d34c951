using System;
using System.ComponentModel;
using System.Linq;
using Seltefen.Models;
using Seltefen.Priv;

namespace Seltefen
{
    /// <summary>
    /// Punto dell'asse Y della mappa di carburazione (tempo di iniezione, mostrato in millisecondi (1024 diventa "1.024")), legato per nome
    /// (AxisTinj0..12, Da, A) alle viste; ForceUPropertyChangedEvent ne aggiorna i binding dopo un
    /// ricalcolo della mappa.
    /// </summary>
    public class ParametroAxis_Y : IObserver, INotifyPropertyChanged
    {
        public ParametroAxis_Y(string label)
        {
            Label = label;
        }

        /// <summary>
        /// Indice ("0".."12") o estremo ("Da", "A") del punto sull'asse.
        /// </summary>
        public string Label { get; }

        /// <summary>
        /// Chiave in yAxisMapped: "Da" la prima, "A" l'ultima, "i" l'i-esimo punto visibile nella
        /// vista ridotta della mappa; -1 se il punto non c'e'.
        /// </summary>
        private int Chiave
        {
            get
            {
                Map map = Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (int)EnumMapType.Carburation);
                if (map == null || map.yAxisMapped.Count == 0)
                    return -1;
                if (Label == "Da")
                    return map.yAxisMapped.Keys.Min();
                if (Label == "A")
                    return map.yAxisMapped.Keys.Max();
                MapsData carburation = Dispaccio.Instance.ViewModelOneInstance.Carburation;
                if (carburation == null || !int.TryParse(Label, out int numero))
                    return -1;
                int chiave = carburation.GetRealRowSmallMap(numero);
                return map.yAxisMapped.ContainsKey(chiave) ? chiave : -1;
            }
        }

        public object Value
        {
            get
            {
                int chiave = Chiave;
                if (chiave < 0)
                    return null;
                return Dispaccio.Instance.Maps.First(x => x.Type == (int)EnumMapType.Carburation).yAxisMapped[chiave];
            }
        }

        public string ValueMeasure
        {
            get
            {
                object valore = Value;
                return valore == null ? string.Empty : (Parametro.Numero(valore) / 1000).ToString("0.000");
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
