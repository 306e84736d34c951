/*
 * Database entity mapping an injector and kit pair to a tune profile. The navigation properties
 * are left out of XML, so a serialized row carries only the three codes.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;

namespace Seltefen.Models
{
    /// <summary>
    /// Associa a una coppia iniettore-kit il profilo di taratura da usare.
    /// </summary>
    public class InjectorKitTuneProfile
    {
        [Key]
        [Column(Order = 0)]
        [ForeignKey("Injector")]
        [Required]
        public string CodInjector { get; set; }

        [Key]
        [Column(Order = 1)]
        [ForeignKey("Kit")]
        [Required]
        public string CodKit { get; set; }

        /// <summary>
        /// Not part of the key, so each injector-kit pair has at most one row, and that row must
        /// name a profile.
        /// </summary>
        [ForeignKey("TuneProfile")]
        [Required]
        public string CodTuneProfile { get; set; }

        [XmlIgnore]
        public virtual Injector Injector { get; set; }
        [XmlIgnore]
        public virtual Kit Kit { get; set; }
        [XmlIgnore]
        public virtual TuneProfile TuneProfile { get; set; }
    }
}
