/*
 * Defines an injector entity that Entity Framework stores with CodInjector as its string primary
 * key and that XmlSerializer can also write out. Most fields are integer timing values whose
 * labels mark them as microseconds: the opening peak, the PWM on and off hold phase, and the
 * calibration limits and start times. Attributes decide where each property goes. [NotMapped]
 * properties live only in memory or XML, [XmlIgnore] ones only in the database or UI, and those
 * with both exist only at runtime. The two virtual lists link the injector to its distributions
 * and to its kit tune profiles.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;

namespace Seltefen.Models
{
    public class Injector
    {

        [Key]
        [Required]
        [Display(Name = "Codice Iniettore")]
        public string CodInjector { get; set; }

        [Required]
        [Display(Name = "Nome Iniettore")]
        public string Name { get; set; }

        [Display(Name = "Descrizione - Note")]
        [XmlIgnore]
        public string Description { get; set; }



        [Required]
        [Display(Name = "Tempo massimo di picco per l'apertura. us")]
        public int TimePeak { get; set; }

        [Required]
        [Display(Name = "Tempo di attivazione per il mantenimento dopo il picco. us")]
        public int PWM_On { get; set; }

        [Required]
        [Display(Name = "Tempo di disattivazione per il mantenimento dopo il picco. us")]
        public int PWM_Off { get; set; }

        [Required]
        [Display(Name = "Tempo minimo necessario per avere una apertura. us")]
        public int MinimumOpenTime { get; set; }

        [Required]
        [Display(Name = "Tempo minimo tollerato in fase di taratura. us")]
        public int MinimumCalibrationTime { get; set; }

        [Required]
        [Display(Name = "Tempo massimo tollerato in fase di taratura. us")]
        public int MaximumCalibrationTime { get; set; }

        [Required]
        [Display(Name = "Tempo morto. us")]
        public int DownTime { get; set; }

        [Required]
        [Display(Name = "Tipo carburante supportato")]
        public int FuelType { get; set; }

        [Required]
        [Display(Name = "Tempo di partenza usato in fase di taratura. us")]
        public int StartCalibrationTime { get; set; }

        /// <summary>
        /// This is a separate start time for LPG calibration, kept alongside StartCalibrationTime
        /// rather than replacing it.
        /// </summary>
        [Required]
        [Display(Name = "Tempo di partenza usato in fase di taratura. us [SOLO GPL]")]
        public int StartCalibrationTimeLPG { get; set; }


        [Display(Name = "Modifiche Bloccate")]
        public bool Locked { get; set; }

        /// <summary>
        /// Unlike the timing fields, the four correction values V10, V16, B1 and B3 carry no
        /// [Required] attribute.
        /// </summary>
        [Display(Name = "Correzione Tensione V10")]
        public int V10 { get; set; }

        [Display(Name = "Correzione Tensione V16")]
        public int V16 { get; set; }

        [Display(Name = "Correzione Pressione Bar 1")]
        public int B1 { get; set; }
        [Display(Name = "Correzione Pressione Bar 3")]
        public int B3 { get; set; }


        [NotMapped]
        [XmlIgnore]
        public bool IsEditing { get; set; }

        public virtual List<InjectorDistribution> InjectorDistributions { get; set; }

        public virtual List<InjectorKitTuneProfile> InjectorKitTuneProfiles { get; set; }
        /// <summary>
        /// It is not stored in the database but, lacking [XmlIgnore], it is still written to XML.
        /// </summary>
        [NotMapped]
        public int SortOrder { get; set; }

        /// <summary>
        /// It is stored in the database but left out of XML, so an injector read back from XML
        /// keeps DateTime's default value here.
        /// </summary>
        [Display(Name = "Data della Caratterizzazione")]
        [XmlIgnore]
        public DateTime TestDateTime { get; set; }

        [Display(Name = "ID Alternativo per retrocompatibilità")]
        public int CodInjectorAlter { get; set; }
        

        #region helpers

        /// <summary>
        /// It exists only for XML transfer, and when null it is written as an element marked
        /// xsi:nil rather than omitted.
        /// </summary>
        [NotMapped]
        [XmlElement(IsNullable = true)]
        public string CodDistribution { get; set; }

        #endregion
    }
}
