using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Web;
using System.Xml.Serialization;

namespace Seltefen.Models
{
    /// <summary>
    /// unità di misura all'interno della ECU
    /// </summary>
    public class Measure
    {
        /// <summary>
        /// Parameterless constructor required by Entity Framework and XmlSerializer; Conversion
        /// starts at 0, so a unit saved without it turns every value into 0.
        /// </summary>
        public Measure()
        { }

        /// <summary>
        /// Codice Unità di Misura
        /// </summary>
        [Key]
        [Required]
        [Display(Name = "Codice Unità di Misura")]
        public string CodMeasure { get; set; }

        /// <summary>
        /// Nome
        /// </summary>
        [Display(Name = "Nome")]
        public string Name { get; set; }

        /// <summary>
        /// Conversione da valore della targa al valore utente, cioè la moltiplicazione che converte fra questi valori da/a
        /// </summary>
        [Display(Name = "Moltiplicatore di conversione")]
        public double Conversion { get; set; }

        /// <summary>
        /// form della stampa e della visualizzazione numerica dei dati. Mettere solo la parte formattazione del numero es: "0.000"
        /// </summary>
        [Display(Name = "Maschera di formattazione #.#00")]
        [XmlElement(IsNullable = true)]
        public string Format { get; set; }

        /// <summary>
        /// Codice traduzione da mostrare all'utente al posto delle scritte, rende multilingua le scritte in formto testo associate al Parametro.
        /// Se non ci sta mette il testo a DB in chiaro nella lingua corrente.
        /// </summary>
        [Display(Name = "Traduzione")]
        [XmlElement(IsNullable = true)]
        public string CodTranslation { get; set; }

        /// <summary>
        /// Edit state for the UI only, neither stored nor exported.
        /// </summary>
        [NotMapped]
        [XmlIgnore]
        public bool IsEditing { get; set; }

        /// <summary>
        /// Metti qui i rapporti ESCLUSIVI con altri campi del database usati dai parametri, serve a non mostrare nulla qualora
        /// non si siano usati campi particolari su specifiche Distribuzioni
        /// </summary>
        public virtual List<ParameterDistributionMeasure> ParameterDistributionMeasures { get; set; }

        /// <summary>
        /// Non e' a DB
        /// </summary>
        [XmlIgnore]
        [NotMapped]
        public string TranslationXRuntime { get; set; }
    }
}
