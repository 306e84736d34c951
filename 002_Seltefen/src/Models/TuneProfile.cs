using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data;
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
            throw new NotImplementedException();
        }
    }
}
