/*
 * Entity and XML model of a parameter, identified by a string code, with a string default, an
 * integer type, an access level, optional bounds and a conversion model. It links to message
 * parameters, stored values and per-distribution units.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;

namespace Seltefen.Models
{
    public class Parameter
    {
        /// <summary>
        /// Because the string code is the primary key, every parameter needs its own unique code.
        /// </summary>
        [Key]
        [Required]
        [Display(Name = "Codice Univoco Parametro")]
        public string CodParameter { get; set; }
        [Required]
        [Display(Name = "Nome Parametro")]
        public string Name { get; set; }
        /// <summary>
        /// XmlIgnore keeps the description out of XML, so it is only stored in the database.
        /// </summary>
        [Display(Name = "Descrizione")]
        [XmlElement(IsNullable = true)]
        [XmlIgnore]
        public string Description { get; set; }
        /// <summary>
        /// The default is kept as text whatever the type is.
        /// </summary>
        [Required]
        public string Default { get; set; }
        [Required]
        [Display(Name = "Tipo")]
        public int Type { get; set; }
        /// <summary>
        /// This holds either a conversion mask or a multiplication factor, as text. It is optional
        /// and written as a nil element when null.
        /// </summary>
        [Display(Name = "Maschera di conversione o fattore di moltiplicazione")]
        [XmlElement(IsNullable = true)]
        public string ConversionModel { get; set; }
        [Required]
        [Display(Name = "Livello di accessibilità")]
        public int Accessibility { get; set; }
        [Display(Name = "Modifiche Bloccate")]
        public bool Locked { get; set; }
        /// <summary>
        /// Both bounds are nullable, so either may be left unset.
        /// </summary>
        [Display(Name = "Valore minimo possibile")]
        public int? MinValue { get; set; }        
        [Display(Name = "Valore massimo possibile")]
        public int? MaxValue { get; set; }
        [Display(Name = "Codice traduzione")]
        public string CodTranslation { get; set; }
        [Display(Name = "TAG funzionale")]
        public string TAG { get; set; }
        [Display(Name = "Abilita il polling del messaggio, se visualizzato")]
        public bool RequestPolling { get; set; } // abilita o disabilita la richiesta automatica nel polling del messaggio

        [NotMapped]
        [XmlIgnore]
        public bool IsEditing { get; set; }

        /// <summary>
        /// These navigation lists tie the parameter to its messages, its stored values and its
        /// units of measure per distribution.
        /// </summary>
        public virtual List<MessageParameter> MessageParameters { get; set; }
        public virtual List<ParameterValue> ParameterValues { get; set; }
        public virtual List<ParameterDistributionMeasure> ParameterDistributionMeasures { get; set; }
    }
}
