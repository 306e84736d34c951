/*
 * Describes a lambda sensor by its code and name, a millivolt range, and high and low millivolt
 * thresholds for the front and rear positions. It also has a Locked flag and a list of related
 * Distributions.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;

namespace Seltefen.Models
{
    public class LambdaSensor
    {
        [Key]
        [Required, Display(Name = "Codice Sonda Lambda")]
        public string CodSensor { get; set; }

        [Required, Display(Name = "Nome")]
        public string Name { get; set; }

        /// <summary>
        /// All six millivolt values are Required ints, and nothing in this class checks that the
        /// thresholds lie between the minimum and the maximum.
        /// </summary>
        [Required, Display(Name = "Valore minimo (mv)")]
        public int Minmv { get; set; }

        [Required, Display(Name = "Valore massimo (mv)")]
        public int Maxmv  { get; set; }

        [Required, Display(Name = "Valore soglia in alto, anteriore (mv)")]
        public int HighAnt { get; set; }

        [Required, Display(Name = "Valore soglia in basso, anteriore (mv)")]
        public int LowAnt { get; set; }

        [Required, Display(Name = "Valore soglia in alto, posteriore (mv)")]
        public int HighPost { get; set; }

        [Required, Display(Name = "Valore soglia in basso, posteriore (mv)")]
        public int LowPost { get; set; }

        [Display(Name = "Modifiche Bloccate")]
        public bool Locked { get; set; }

        /// <summary>
        /// IsEditing is stored in neither the database nor XML.
        /// </summary>
        [NotMapped]
        [XmlIgnore]
        public bool IsEditing { get; set; }

        /// <summary>
        /// DistributionsCodList is not a database column but is written to XML, as nil when null,
        /// next to the Distributions navigation list.
        /// </summary>
        [NotMapped]
        [XmlElement(IsNullable = true)]
        public string DistributionsCodList { get; set; }

        public virtual List<Distribution> Distributions { get; set; }
    }
}
