/*
 * Join entity linking a parameter to a distribution, with an optional unit of measure for that
 * pair.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;

namespace Seltefen.Models
{
    public class ParameterDistributionMeasure
    {
        /// <summary>
        /// The two codes form the composite key, in this column order, so each parameter and
        /// distribution pair appears once.
        /// </summary>
        [Key, Column(Order = 0)]
        [Required]
        [Display(Name = "Parametro")]
        [ForeignKey("Parameter")]
        public string CodParameter { get; set; }
        [Key, Column(Order = 1)]
        [Required]
        [Display(Name = "Distribuzione")]
        [ForeignKey("Distribution")]
        public string CodDistribution { get; set; }
        /// <summary>
        /// A pair may have no unit, since this code is not Required.
        /// </summary>
        [Display(Name = "Unità di Misura")]
        [ForeignKey("Measure")]
        public string CodMeasure { get; set; }

        /// <summary>
        /// XML carries only the codes, not the related objects.
        /// </summary>
        [XmlIgnore]
        public virtual Parameter Parameter { get; set; }
        [XmlIgnore]
        public virtual Distribution Distribution { get; set; }
        [XmlIgnore]
        public virtual Measure Measure { get; set; }

        [NotMapped]
        [XmlIgnore]
        public bool IsEditing { get; set; }
    }
}
