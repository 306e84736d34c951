/*
 * Entity Framework entity for a communication-parameter set. It has an identity key, a required
 * description, optional USB/serial and Bluetooth timing values in milliseconds, and error-count
 * limits, and it links to its firmwares and firmware messages.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;

namespace Seltefen.Models
{
    public class Superset
    {
        /// <summary>
        /// DatabaseGeneratedOption.Identity lets the database assign this key when a row is
        /// inserted.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int IDSuperset { get; set; }

        [Required]
        [Display(Name = "Descrizione")]
        public string Description { get; set; }

        /// <summary>
        /// Each timing value is a nullable int, so a row can leave it unset (null) instead of
        /// storing 0.
        /// </summary>
        [Display(Name = "Tempo interbyte in TX USB/Ser. (ms)")]
        public int? tiB { get; set; }

        [Display(Name = "Attesa termine TX msg USB/Ser. (ms)")]
        public int? tUendTx { get; set; }

        [Display(Name = "Attesa termine TX msg Bluetooth (ms)")]
        public int? tBendTx { get; set; }

        [Display(Name = "Attesa header msg USB/Ser. (ms)")]
        public int? tUHd { get; set; }

        [Display(Name = "Attesa header msg Bluetooth (ms)")]
        public int? tBHd { get; set; }

        [Display(Name = "Attesa msg USB/Ser. (ms)")]
        public int? tUGlb { get; set; }

        [Display(Name = "Attesa msg Bluetooth (ms)")]
        public int? tBGlb { get; set; }

        /// <summary>
        /// Both error-count limits are nullable as well, so null and 0 stay different in storage.
        /// </summary>
        [Display(Name = "Numero errori di timeout prima di segnalare errore di comunicazione")]
        public int? nErrTout { get; set; }

        [Display(Name = "Numero errori di checksum prima di segnalare errore di comunicazione")]
        public int? nErrCK { get; set; }

        /// <summary>
        /// Virtual navigation collections let Entity Framework substitute lazy-loading proxies.
        /// </summary>
        public virtual List<Firmware> Firmwares { get; set; }

        public virtual List<FirmwareMessage> FirmwaresMessages { get; set; }

        /// <summary>
        /// A stored flag that defaults to false; this class itself does not check it.
        /// </summary>
        [Display(Name = "Modifiche Bloccate")]
        public bool Locked { get; set; } = false;

        /// <summary>
        /// NotMapped and XmlIgnore keep this UI flag out of both the database and XML output.
        /// </summary>
        [NotMapped]
        [XmlIgnore]
        public bool IsEditing { get; set; } = false;
    }
}
