/*
 * Entity model of a temperature sensor, keyed by its code, that points to a reference table
 * through an integer and can be locked. Its editing state is neither stored nor serialized, while
 * its distribution code list is written to XML but not stored.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;

namespace Seltefen.Models
{
    public class TemperatureSensor
    {
        [Key]
        [Required]
        [Display(Name = "Codice Sensore")]
        public string CodSensor { get; set; }
        [Required]
        [Display(Name = "Nome Sensore")]
        public string Name { get; set; }
        [Required]
        [Display(Name = "Tabella di riferimento")]
        public int Reference { get; set; }
        [Display(Name = "Modifiche Bloccate")]
        public bool Locked { get; set; }

        [NotMapped]
        [XmlIgnore]
        public bool IsEditing { get; set; }
        [NotMapped]
        [XmlElement(IsNullable = true)]
        public string DistributionsCodList { get; set; }
    }
}
