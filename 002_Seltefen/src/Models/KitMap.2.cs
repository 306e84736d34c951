/*
 * Links one Kit to one Map under a composite key. It carries the map's data and its X and Y axis
 * conversion data as strings. It also holds an optional link to the TuneProfile whose display name
 * marks it as the source of generated defaults.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;

namespace Seltefen.Models
{
    public class KitMap
    {
        /// <summary>
        /// Column Order 0 and 1 set the composite key as CodKit then CodMap, so a kit can hold each
        /// map only once.
        /// </summary>
        [Key]
        [Column(Order = 0)]
        [Required, Display(Name = "Codice Kit")]
        [ForeignKey("Kit")]
        public string CodKit { get; set; }
        public virtual Kit Kit { get; set; }

        [Key]
        [Column(Order = 1)]
        [Required, Display(Name = "Codice Mappa")]
        [ForeignKey("Map")]
        public string CodMap { get; set; }
        public virtual Map Map { get; set; }

        [Display(Name = "Dati Mappa")]
        public string MapData { get; set; }

        [Display(Name = "Dati Asse Conversione X")]
        public string AxisXData { get; set; }

        [Display(Name = "Dati Asse Conversione Y")]
        public string AxisYData { get; set; }

        /// <summary>
        /// XmlElement IsNullable means a null code is still written to XML as an element marked nil
        /// rather than left out.
        /// </summary>
        [Display(Name = "Profilo iniettore usato per generare default (NON modificare a mano)")]
        [XmlElement(IsNullable = true)]
        [ForeignKey("TuneProfile")]
        public string CodTuneProfile { get; set; }
        public virtual TuneProfile TuneProfile { get; set; }
    }
}
