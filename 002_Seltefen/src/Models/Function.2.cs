using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Web;
using System.Xml.Serialization;

namespace Seltefen.Models
{
    /// <summary>
    /// Funzionalità di base (tipo connessione etc) Non si cambia durante la connessione.
    /// </summary>
    public class Function
    {
        /// <summary>
        /// Parameterless constructor required by Entity Framework and XmlSerializer; CreateDate
        /// starts at DateTime.MinValue unless set.
        /// </summary>
        public Function()
        {
        }

        /// <summary>
        /// Codice della Funzionalita'
        /// </summary>
        [Key]
        [Required]
        [Display(Name = "Codice Funzionalità")]
        public string CodFunction { get; set; }

        /// <summary>
        /// Nome della Funzionalità
        /// </summary>
        [Required]
        [Display(Name = "Nome")]
        public string Name { get; set; }

        /// <summary>
        /// Descrizione della Funzionalità
        /// </summary>
        [Display(Name = "Descrizione")]
        [XmlIgnore]
        public string Description { get; set; }

        /// <summary>
        /// Data creazione voce
        /// </summary>
        [Display(Name = "Data Creazione")]
        public DateTime CreateDate { get; set; }

        /// <summary>
        /// Non utilizzato a DB
        /// </summary>
        [NotMapped]
        [XmlIgnore]
        public bool IsEditing { get; set; }
    }
}
