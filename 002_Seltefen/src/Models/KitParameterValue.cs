/*
 * Holds one kit's string value for one parameter, keyed by the CodKit and CodParameter pair, where
 * each part is a foreign key.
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
        [ForeignKey("Kit")]
        [Display(Name = "Codice Kit")]
        [Required]
        public string CodKit { get; set; }

        public virtual Kit Kit { get; set; }//kit a cui appartiene

        [Key]
        [Column(Order = 1)]
        [ForeignKey("Parameter")]
        [Display(Name = "Codice Univoco Parametro")]
        [Required]
        public string CodParameter { get; set; }

        public virtual Parameter Parameter { get; set; }//Parametro associato

        /// <summary>
        /// The value is kept as a string whatever the parameter's type.
        /// </summary>
        [Display(Name = "Valore")]
        public string Value { get; set; }

        /// <summary>
        /// It is neither stored nor serialized and exists only on the in-memory object.
        /// </summary>
        [NotMapped]
        [XmlIgnore]
        public bool IsEditing { get; set; }
    }
}
