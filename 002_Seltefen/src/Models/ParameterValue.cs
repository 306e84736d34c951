/*
 * Stores one entry of a parameter's option list as a database row keyed by parameter code and sort
 * order; the linked Parameter is left out of XML serialization.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;

namespace Seltefen.Models
{
    /// <summary>
    /// Una voce della lista di opzioni di un parametro, nell'ordine di SortOrder.
    /// </summary>
    public class ParameterValue
    {
        [Key]
        [Column(Order = 0)]
        [ForeignKey("Parameter")]
        [Required]
        public string CodParameter { get; set; }

        /// <summary>
        /// Second part of the composite key with CodParameter, so a parameter holds at most one
        /// entry per SortOrder value.
        /// </summary>
        [Key]
        [Column(Order = 1)]
        public int SortOrder { get; set; }

        [Display(Name = "Nome Parametro")]
        public string ParameterName { get; set; }

        [Display(Name = "Valore")]
        public string Value { get; set; }

        [XmlIgnore]
        public virtual Parameter Parameter { get; set; }
    }
}
