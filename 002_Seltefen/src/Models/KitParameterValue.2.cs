/*
 * Stores one kit's value for one parameter, keyed by the CodKit and CodParameter pair. The value
 * is kept as a string.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;

namespace Seltefen.Models
{
    public class KitParameterValue
    {
        [Key]
        [Column(Order = 0)]
        [Required, Display(Name = "Codice Kit")]
        [ForeignKey("Kit")]
        public string CodKit { get; set; }
        public virtual Kit Kit { get; set; }

        [Key]
        [Column(Order = 1)]
        [Required, Display(Name = "Codice Univoco Parametro")]
        [ForeignKey("Parameter")]
        public string CodParameter { get; set; }
        public virtual Parameter Parameter { get; set; }

        [Display(Name = "Valore")]
        public string Value { get; set; }

        /// <summary>
        /// NotMapped plus XmlIgnore keep IsEditing out of both the database and XML, so it holds
        /// editing state only in memory.
        /// </summary>
        [NotMapped]
        [XmlIgnore]
        public bool IsEditing { get; set; }
    }
}
