/*
 * Entity Framework entity that links one distribution, one function and one firmware code through
 * a three-column composite key, and can point to a visualization. Its navigation properties expose
 * the related rows, and IsEditing holds UI state only.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;

namespace Seltefen.Models
{
    // Tabella di riferimento che mi assegna per ogni distribuzione
    // quali funzioni e quali visualizzazioni abbia a disposizione.
    public class DistributionFunction
    {
        /// <summary>
        /// Column Order 0 to 2 sets the order of the composite key, so a row is unique only on all
        /// three codes together.
        /// </summary>
        [Key, Column(Order = 0)]
        [Required]
        [Display(Name = "Codice Distribuzione")]
        [ForeignKey("Distribution")]
        public string CodDistribution { get; set; }
        public virtual Distribution Distribution { get; set; }

        /// <summary>
        /// Together with CodDistribution, the same function can appear once per firmware code.
        /// </summary>
        [Key, Column(Order = 1)]
        [Required]
        [Display(Name = "Codice Funzionalità")]
        public string CodFunction { get; set; }
        public virtual Function Function { get; set; }

        [Key, Column(Order = 2)]
        [Required]
        [Display(Name = "Primo Firmware da cui è disponibile")]
        public string CodFirmware { get; set; }
        public virtual Firmware Firmware { get; set; }

        /// <summary>
        /// This is not part of the key and has no Required attribute, so a row can have no
        /// visualization.
        /// </summary>
        [Display(Name = "Codice Visualizzazione")]
        [ForeignKey("Visualization")]
        public string CodVisualization { get; set; }
        public virtual Visualization Visualization { get; set; }

        /// <summary>
        /// NotMapped keeps this flag out of the database, and XmlIgnore keeps it out of
        /// XmlSerializer output.
        /// </summary>
        [NotMapped]
        [XmlIgnore]
        public bool IsEditing { get; set; } = false;
    }
}
