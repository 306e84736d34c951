/*
 * Entity for a command record, keyed by the string CodCommand, with a required Name and
 * CommandCode. Description is stored in the database but skipped by XML serialization.
 */
namespace Seltefen.Models
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Xml.Serialization;

    public class Command
    {
        [Key]        
        [Required]
        [Display(Name = "Codice comando Database")]
        public string CodCommand { get; set; }

        [Required]
        [Display(Name = "Nome Comando, come nel firmware")]
        public string Name { get; set; }

        [Required]
        [Display(Name = "Comando Esadecimale")]
        public string CommandCode { get; set; }
        
        [Display(Name = "Descrizione")]
        [XmlElement(IsNullable = true)]
        [XmlIgnore]
        public string Description { get; set; }

        /// <summary>
        /// This is not mapped to a column and is skipped in XML, so it holds only UI editing state
        /// for the lifetime of the object.
        /// </summary>
        [NotMapped]
        [XmlIgnore]
        public bool IsEditing { get; set; }

    }
}
