/*
 * Entity and XML model of a gas level sensor, keyed by its code, holding six integer levels, a bar
 * display flag, a delay and six mask flags. Entity Framework attributes decide which properties
 * are stored, and XmlSerializer attributes decide which are exported.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;

namespace Seltefen.Models
{
    public class GasLevelSensor
    {
        /// <summary>
        /// Because the string code is the primary key, every sensor needs a unique code.
        /// </summary>
        [Key]
        [Required]
        [Display(Name = "Codice Sensore")]
        public string CodSensor { get; set; }
        [Required]
        [Display(Name = "Nome Sensore")]
        public string Name { get; set; }
        [Required]
        [Display(Name = "Livello1")]
        public int Level1 { get; set; }
        [Required]
        [Display(Name = "Livello2")]
        public int Level2 { get; set; }
        [Required]
        [Display(Name = "Livello3")]
        public int Level3 { get; set; }
        [Required]
        [Display(Name = "Livello4")]
        public int Level4 { get; set; }
        [Required]
        [Display(Name = "Livello5")]
        public int Level5 { get; set; }
        [Required]
        [Display(Name = "Livello6")]
        public int Level6 { get; set; }
        [Required]
        [Display(Name = "Se visualizza le barre o no")]
        public bool Extended { get; set; }
        /// <summary>
        /// Per the display name, the stored number is multiplied by 5 to give roughly the seconds
        /// between levels, so 3 gives about 15 seconds.
        /// </summary>
        [Required]
        [Display(Name = "RITARDO (il numero viene moltiplicato per 5 che sono circa i secondi fra un livello e l'altro)")]
        public int Delay { get; set; }
        [Required]
        [Display(Name = "INV_MASK")]
        public bool INV { get; set; }
        [Required]
        [Display(Name = "GEN_CTR_MASK")]
        public bool GEN_CTR { get; set; }
        [Required]
        [Display(Name = "DIRUP_MASK")]
        public bool DIRUP { get; set; }
        [Required]
        [Display(Name = "VALUP_MASK")]
        public bool VALUP { get; set; }
        [Required]
        [Display(Name = "DIRDW_MASK")]
        public bool DIRDW { get; set; }
        [Required]
        [Display(Name = "VALDW_MASK")]
        public bool VALDW { get; set; }
        [Display(Name = "Modifiche Bloccate")]
        public bool Locked { get; set; }

        /// <summary>
        /// The editing state is neither stored nor written to XML.
        /// </summary>
        [NotMapped]
        [XmlIgnore]
        public bool IsEditing { get; set; }
        /// <summary>
        /// The list is not stored but is written to XML, as a nil element when null.
        /// </summary>
        [NotMapped]
        [XmlElement(IsNullable = true)]
        public string DistributionsCodList { get; set; }

        /// <summary>
        /// The related distributions are kept by Entity Framework, not in a column of this table.
        /// </summary>
        public virtual List<Distribution> Distributions { get; set; }
    }
}
