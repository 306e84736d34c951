/*
 * Defines data classes for translations, user dictionaries, screen visualizations and distribution
 * functions, plus a water temperature sensor type. Attributes set the persistence keys, with
 * Column Order setting the order of the parts of composite keys, along with required fields,
 * display labels and XML serialization behaviour. IsEditing flags are marked NotMapped and
 * XmlIgnore, so they are kept out of both storage and XML.
 */
using Seltefen;
using Seltefen.Models;
using Seltefen.Utils;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.IO;
using System.Web;
using System.Xml.Serialization;

namespace Seltefen.Models
{
    #region TRADUZIONI
    public class Translation
    {
        /// <summary>
        /// The key has two parts, CodTranslation then CodDictionar, so one translation code can
        /// appear once per dictionary.
        /// </summary>
        [Key, Column(Order = 0)]
        [Required]
        [Display(Name = "Codice Traduzione")]
        public string CodTranslation
        {
            get;
            set;
        }

        [Key, Column(Order = 1)]
        [Required]
        [Display(Name = "Codice Dizionario")]
        public string CodDictionar
        {
            get;
            set;
        }

        /// <summary>
        /// With IsNullable set, XmlSerializer writes a null value as an element marked xsi:nil
        /// instead of leaving it out.
        /// </summary>
        [Display(Name = "Descrizione")]
        [XmlElement(IsNullable = true)]
        public string Description
        {
            get;
            set;
        }

        [Display(Name = "Traduzione")]
        public string Text { get; set; }

        [Display(Name = "Ultimo Aggiornamento")]
        [XmlElement(IsNullable = true)]
        public DateTime? LastUpdate
        {
            get;
            set;
        }

        [Display(Name = "Tradotto")]
        public bool Done { get; set; }

        /// <summary>
        /// Screen-only editing state; it is never stored and never serialized.
        /// </summary>
        [NotMapped]
        [XmlIgnore]
        public bool IsEditing
        {
            get;
            set;
        }

    }


    public class UserDictionar
    {
        /// <summary>
        /// The key has two parts, UserID then CodDictionar, so a user can have one row per
        /// dictionary.
        /// </summary>
        [Key, Column(Order = 0)]
        [Required]
        [Display(Name = "Codice Utente")]
        public string UserID
        {
            get;
            set;
        }

        [Key, Column(Order = 1)]
        [Required]
        [Display(Name = "Codice Dizionario")]
        public string CodDictionar
        {
            get;
            set;
        }

        [Display(Name = "Codice Dizionario di riferimento")]
        [XmlElement(IsNullable = true)]
        public string CodDictionarReference
        {
            get;
            set;
        }

    }

    public class Visualization
    {
        [Key]
        [Required]
        [Display(Name = "Codice Visualizzazione - Nome esteso della visualizzazione")]
        public string CodVisualization
        {
            get;
            set;
        }

        [Display(Name = "Nome")]
        public string Name
        {
            get;
            set;
        }

        [Display(Name = "Descrizione")]
        public string Description { get; set; }

        [Display(Name = "Data Creazione")]
        public DateTime CreateDate { get; set; }

        /// <summary>
        /// XmlIgnore keeps the image bytes out of XML output, so only the mapped column holds them.
        /// </summary>
        [Display(Name = "Screenshot della schermata")]
        [XmlElement(IsNullable = true)]
        [XmlIgnore]
        public byte[] ScreenShot { get; set; }
        
        /// <summary>
        /// An uploaded file object, excluded from storage and XML, so it is never persisted
        /// directly.
        /// </summary>
        [NotMapped]
        [XmlIgnore]
        [Display(Name = "File del Logo (meglio se .png)")]
        public HttpPostedFileBase ScreenShotFile { get; set; }

        [NotMapped]
        [XmlIgnore]
        public bool IsEditing
        {
            get;
            set;
        }

    }
    #endregion

    #region WEBSERVICE V 2.0
    public class DistributionFunction
    { 


        /// <summary>
        /// The key has three parts, distribution, function and first firmware; ForeignKey ties this
        /// part to the Distribution navigation property.
        /// </summary>
        [Key, Column(Order = 0)]
        [Required]
        [Display(Name = "Codice Distribuzione")]
        [ForeignKey("Distribution")]
        public string CodDistribution
        {
            get;
            set;
        }
        public virtual Distribution Distribution { get; set; }

        [Key, Column(Order = 1)]
        [Required]
        [Display(Name = "Codice Funzionalità")]
        public string CodFunction
        {
            get;
            set;
        }
        public virtual Function Function { get; set; }

        [Key, Column(Order = 2)]
        [Required]
        [Display(Name = "Primo Firmware da cui è disponibile")]
        public string CodFirmware
        {
            get;
            set;
        }
        public virtual Firmware Firmware { get; set; }

        
        /// <summary>
        /// Neither a key nor required, so a row may omit its visualization.
        /// </summary>
        [Display(Name = "Codice Visualizzazione")]
        [ForeignKey("Visualization")]
        public string CodVisualization
        {
            get;
            set;
        } // Null = no screenshot

        public virtual Visualization Visualization { get; set; }
                
        [NotMapped]
        [XmlIgnore]
        public bool IsEditing
        {
            get;
            set;
        }

    }
    #endregion



    #region "SELTEFEN500 v.0.7.7 ECU"
    /// <summary>
    /// NotMapped on the class keeps this type out of the persistence model; it adds no members to
    /// TemperatureSensor.
    /// </summary>
    [NotMapped]
    public class WaterTemperatureSensor : TemperatureSensor
    { }

    #endregion

}
