using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;

namespace Seltefen.Models
{
    /// <summary>
    /// Profilo di taratura di un iniettore: guadagni KminMap/KmaxMap, divisore DivFact e le tabelle
    /// M e Q che CreateTables costruisce per ricalcolare la mappa di carburazione.
    /// </summary>
    public class TuneProfile
    {
        [Key]
        [Required]
        [Display(Name = "Codice Profilo")]
        public string CodTuneProfile { get; set; }

        [Display(Name = "Codice Iniettore")]
        [XmlElement(IsNullable = true)]
        public string CodInjector { get; set; }

        [Display(Name = "Tipo Gas")]
        [XmlElement(IsNullable = true)]
        public int? GasType { get; set; }

        [Display(Name = "Profilo specifico")]
        public bool IsSpecific { get; set; }

        [Display(Name = "K minimo mappa")]
        public int KminMap { get; set; }

        [Display(Name = "K massimo mappa")]
        public int KmaxMap { get; set; }

        [Display(Name = "Fattore di divisione")]
        public decimal DivFact { get; set; }

        /// <summary>
        /// Valori M separati da ';', riga dopo riga, xAxisLength per riga (la colonna 0 della mappa non ha valori).
        /// </summary>
        [Display(Name = "Dati M")]
        public string MData { get; set; }

        /// <summary>
        /// Valori Q separati da ';', come MData.
        /// </summary>
        [Display(Name = "Dati Q")]
        public string QData { get; set; }

        [Display(Name = "Lunghezza asse X")]
        public int xAxisLength { get; set; }

        [NotMapped]
        [XmlIgnore]
        public DataTable dtMMap { get; set; }

        [NotMapped]
        [XmlIgnore]
        public DataTable dtQMap { get; set; }

        /// <summary>
        /// Costruisce dtMMap e dtQMap dai dati del profilo.
        /// </summary>
        public void CreateTables()
        {
            dtMMap = Tabella(MData);
            dtQMap = Tabella(QData);
        }

        /// <summary>
        /// Una colonna per punto dell'asse X, una riga ogni xAxisLength valori.
        /// </summary>
        private DataTable Tabella(string testo)
        {
            decimal[] dati = testo.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(x => decimal.Parse(x.Trim(), CultureInfo.InvariantCulture)).ToArray();
            DataTable dt = new DataTable();
            for (int c = 0; c < xAxisLength; c++)
            {
                dt.Columns.Add(c.ToString(), typeof(decimal));
            }
            for (int r = 0; r < dati.Length / xAxisLength; r++)
            {
                dt.Rows.Add(dati.Skip(r * xAxisLength).Take(xAxisLength).Cast<object>().ToArray());
            }
            return dt;
        }
    }
}
