using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.IO;
using System.Web;
using System.Xml.Serialization;

namespace Seltefen.Models
{
    /// <summary>
    /// firmware d'interesse generale associato al hardware, preparato per essere scritto
    /// </summary>
    public class Firmware
    {
        /// <summary>
        /// Parameterless constructor required by Entity Framework and XmlSerializer; navigation
        /// lists stay null until lazy loading or assignment fills them.
        /// </summary>
        public Firmware()
        {
        }

        /// <summary>
        /// Codice firmware univoco da gestire nel databse, sara' anche quello che dandogli in pasto il SW
        /// con modo=FIRMWARE il SW aprira' aggiornamento
        /// </summary>
        [Key]
        [Required]
        [Display(Name = "Codice Firmware")]
        public string CodFirmware { get; set; }

        /// <summary>
        /// Descrizione testuale del firmware, a codice tradotta in frase
        /// </summary>
        [Display(Name = "Descrizione")]
        [XmlElement(IsNullable = true)]
        public string Description { get; set; }

        /// <summary>
        /// Data di rilascio del firmware, il SW e' sensibile a questo dato
        /// </summary>
        [Required]
        [Display(Name = "Data rilascio firmware")]
        public DateTime Date { get; set; }

        /// <summary>
        /// Versione digitale specifica del firmware
        /// </summary>
        [Required]
        [Display(Name = "Versione xx.xx")]
        public string Version { get; set; }

        /// <summary>
        /// Versione digitale obbligatoria minima per non essere bloccati
        /// </summary>
        [Display(Name = "Aggiornamento obbligatorio")]
        public bool UpdateMandatory { get; set; }

        /// <summary>
        /// Codice SLx Hardware da mettere a mano nella maschera se torna
        /// </summary>
        [ForeignKey("Hardware")]
        public int? HardwareId { get; set; }

        /// <summary>
        /// Virtual so Entity Framework can lazy-load it through a proxy; it is null when HardwareId
        /// is null, so callers must check it before use.
        /// </summary>
        public virtual Hardware Hardware { get; set; }

        /// <summary>
        /// Mette insieme il Firmware alle sue caratteristiche
        /// </summary>
        public virtual List<FirmwareMessage> FirmwaresMessages { get; set; }

        /// <summary>
        /// TimeOut da usare con questo Firmware, se Null prende il timeout in base alla ECU associata.
        /// Se invece specificato userà le impostazioni del timeout associate.<br></br>
        /// Si puo' usare per mettere in sicurezza le operazioni puntuali degli utenti con cellulari potenti o firmware particolari, mantenendo quelle
        /// generali per i vecchi firmware o per clienti piu' orientati a ottimizzare il tempo.
        /// </summary>
        [Display(Name = "Impostazione dei Timeout")]
        public int? IDSuperset { get; set; }
        /// <summary>
        /// Optional navigation for IDSuperset; null means the timeout comes from the associated
        /// ECU, so code must fall back rather than dereference it.
        /// </summary>
        public virtual Superset Superset { get; set; }

        /// <summary>
        /// Se true blocca le scritture su questo firmware.
        /// </summary>
        [Display(Name = "Modifiche Bloccate")]
        public bool Locked { get; set; }

        /// <summary>
        /// Serve per ritenere nel backup le memorie varie, di solito da escludere per lasciare
        /// le mappe sporche o la taratura.
        /// Sono ad esempio:<br></br>
        /// OLD: AAAAAA,EEEEEE,FF7000,FF80A4,FF813B,8604BF,8606F7,860723,860900,860915,860923,860935,F40003,F425D0,F5FF2E, 
        /// Non sono confermate
        /// </summary>
        [XmlIgnore]
        [Display(Name = "Memoria da escludere")]
        public string MemoryToExclude { get; set; }

        /// <summary>
        /// Serve per ritenere in scrittura le memorie varie eventuali, quindi maschere di arancio o altro
        /// </summary>
        [Display(Name = "Memoria da scrivere")]
        public string MemoryToWrite { get; set; }

        /// <summary>
        /// Rappresenta il firmware in stringa completo, dove ci sta il file data relativo e le code in testa
        /// </summary>
        [XmlIgnore]
        [Display(Name = "File Completo del Firmware")]
        public string FileDataFull { get; set; }

        /// <summary>
        /// Rappresenta il firmware in stringa, e' il Firmware pronto per la scrittura.
        /// </summary>
        [Display(Name = "File del Firmware pronto per la scrittura")]
        public string FileData { get; set; }

        /// <summary>
        /// Codici traduzione con caratteristiche nuove di questo firmware rispetto alla precedente versione
        /// </summary>
        [Display(Name = "Codici traduzioni delle nuove caratteristiche")]
        [XmlElement(IsNullable = true)]
        public string NewFeatures { get; set; }

        /// <summary>
        /// Non utilizzato a DB
        /// </summary>
        [NotMapped]
        [XmlIgnore]
        public bool IsEditing { get; set; }

        /// <summary>
        /// Many-to-many with Distribution.Firmwares; unlike that side this list is not XmlIgnore,
        /// so serializing a firmware also walks its distributions, and a loaded back-reference can
        /// form a cycle.
        /// </summary>
        public virtual List<Distribution> Distributions { get; set; }

        /// <summary>
        /// Excluded from XML so exports carry only the firmware itself; the maps remain reachable
        /// only through the database.
        /// </summary>
        [XmlIgnore]
        public virtual List<Map> Maps { get; set; }

        /// <summary>
        /// Kept out of XML like Maps; Entity Framework loads it lazily because it is virtual.
        /// </summary>
        [XmlIgnore]
        public virtual List<CompInfoBase> CompInfoBases { get; set; }
    }
}
