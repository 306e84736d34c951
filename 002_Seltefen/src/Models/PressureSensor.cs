/*
 * Entity describing a pressure sensor with M and Q integers for MAP and for PRESS, low and high
 * error limits for each (millibar per the labels), a minimum user level and a lock flag. It can
 * point at a TemperatureSensor through a string foreign key and links to Distribution entities.
 * IsEditing and DistributionsCodList live only in memory, though the latter is still serialized to
 * XML.
 */
namespace Seltefen.Models
{
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Xml.Serialization;

    public class PressureSensor
    {
        [Key]
        [Required]
        [Display(Name = "Codice Sensore di Pressione")]
        public string CodPressureSensor { get; set; }

        [Required]
        [Display(Name = "Nome Sensore")]
        public string Name { get; set; }

        /// <summary>
        /// This is stored as a plain int. The label lists codes 0 to 2, but no enum or range check
        /// limits the value here.
        /// </summary>
        [Required]
        [Display(Name = "MAP. 0 = Custom, 1 = Custom con info, 2 = Custom da acquisire")]
        public int MAP { get; set; }

        /// <summary>
        /// The label treats MAP_M and MAP_Q both being 0 as not valid. This class stores the values
        /// without checking that rule, and the same holds for PRESS_M and PRESS_Q.
        /// </summary>
        [Required]
        [Display(Name = "MAP_M. se 0 assieme al MAP_Q == NON valido")]
        public int MAP_M { get; set; }

        [Required]
        [Display(Name = "MAP_Q. se 0 assieme al MAP_M == NON valido")]
        public int MAP_Q { get; set; }

        [Required]
        [Display(Name = "PRESS. 0 = Custom, 1 = Custom con info, 2 = Custom da acquisire")]
        public int PRESS { get; set; }

        [Required]
        [Display(Name = "PRESS_M. se 0 assieme al PRESS_Q == NON valido")]
        public int PRESS_M { get; set; }

        [Required]
        [Display(Name = "PRESS_Q. se 0 assieme al PRESS_M == NON valido")]
        public int PRESS_Q { get; set; }

        [Required]
        [Display(Name = "limite bassa pressione per errore su MAP espresso in millibar")]
        public int LIM_MAP_LOW { get; set; }

        [Required]
        [Display(Name = "limite alta pressione per errore su MAP espresso in millibar")]
        public int LIM_MAP_HIG { get; set; }

        [Required]
        [Display(Name = "limite bassa pressione per errore su PRESS espresso in millibar")]
        public int LIM_PRESS_LOW { get; set; }

        [Required]
        [Display(Name = "limite alta pressione per errore su PRESS espresso in millibar")]
        public int LIM_PRESS_HIG { get; set; }

        [Required]
        [Display(Name = "Livello utente minimo per avere questa opzione")]
        public int UserLevelMin { get; set; }

        [Display(Name = "Modifiche Bloccate")]
        public bool Locked { get; set; }

        /// <summary>
        /// The attribute names the navigation property below. The key is not marked Required, so a
        /// sensor can exist without an integrated gas temperature sensor.
        /// </summary>
        [ForeignKey("IntegratedGasTemperatureSensor")]
        public string IntegratedGasTemperatureSensorId { get; set; }
        public virtual TemperatureSensor IntegratedGasTemperatureSensor { get; set; }

        #region Not Mapped
        [NotMapped]
        [XmlIgnore]
        public bool IsEditing { get; set; }

        /// <summary>
        /// This is not mapped to the database but is still written to XML, so it travels with
        /// exported data.
        /// </summary>
        [NotMapped]
        [XmlElement(IsNullable = true)]
        public string DistributionsCodList { get; set; }
        #endregion

        #region relations
        public virtual List<Distribution> Distributions { get; set; }
        #endregion
    }
}
