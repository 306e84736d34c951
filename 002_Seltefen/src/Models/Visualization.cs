/*
 * Entity Framework entity for a visualization, keyed by its code. It stores a name, a description,
 * a creation date and a screenshot as bytes, and holds unmapped UI-only members.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Web;
using System.Xml.Serialization;

namespace Seltefen.Models
{
    // Tabella di riferimento per le viasualizzazioni caricate sul motore da far vedere alle funzioni
    public class Visualization
    {
        [Key]
        [Required]
        [Display(Name = "Codice Visualizzazione - Nome esteso della visualizzazione")]
        public string CodVisualization { get; set; }

        [Display(Name = "Nome")]
        public string Name { get; set; }

        [Display(Name = "Descrizione")]
        public string Description { get; set; }

        /// <summary>
        /// This is a non-nullable DateTime, so a row with no value set holds DateTime.MinValue.
        /// </summary>
        [Display(Name = "Data Creazione")]
        public DateTime CreateDate { get; set; }

        /// <summary>
        /// The image is stored as a byte array in the database, but XmlIgnore keeps it out of
        /// XmlSerializer output.
        /// </summary>
        [Display(Name = "Screenshot della schermata")]
        [XmlElement(IsNullable = true)]
        [XmlIgnore]
        public byte[] ScreenShot { get; set; }

        /// <summary>
        /// Typed as object, with NotMapped and XmlIgnore, so whatever the UI puts here is neither
        /// saved nor serialized.
        /// </summary>
        [NotMapped]
        [XmlIgnore]
        [Display(Name = "File del Logo (meglio se .png)")]
        public object ScreenShotFile { get; set; }

        [NotMapped]
        [XmlIgnore]
        public bool IsEditing { get; set; } = false;
    }
}
