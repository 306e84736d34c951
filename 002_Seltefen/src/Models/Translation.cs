/*
 * Entity Framework entity for one translated text, keyed on the translation code and the
 * dictionary code together, so each text code has at most one row per dictionary.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;

namespace Seltefen.Models
{
    public class Translation
    {
        [Key, Column(Order = 0)]
        [Required]
        [Display(Name = "Codice Traduzione")]
        public string CodTranslation { get; set; }

        [Key, Column(Order = 1)]
        [Required]
        [Display(Name = "Codice Dizionario")]
        public string CodDictionar { get; set; }

        /// <summary>
        /// IsNullable = true makes XmlSerializer write a null Description as an xsi:nil element
        /// instead of leaving it out.
        /// </summary>
        [Display(Name = "Descrizione")]
        [XmlElement(IsNullable = true)]
        public string Description { get; set; }

        [Display(Name = "Traduzione")]
        public string Text { get; set; }

        /// <summary>
        /// Nullable, so a row that was never updated keeps null, and XML output shows it as nil.
        /// </summary>
        [Display(Name = "Ultimo Aggiornamento")]
        [XmlElement(IsNullable = true)]
        public DateTime? LastUpdate { get; set; }

        /// <summary>
        /// Defaults to false for new rows.
        /// </summary>
        [Display(Name = "Tradotto")]
        public bool Done { get; set; } = false;

        [NotMapped]
        [XmlIgnore]
        public bool IsEditing { get; set; } = false;
    }
}
