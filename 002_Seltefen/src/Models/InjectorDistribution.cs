using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;

namespace Seltefen.Models
{
    /// <summary>
    /// Riga di associazione tra una distribuzione e un Injector; la chiave e' la coppia di codici.
    /// </summary>
    public class InjectorDistribution
    {
        [Key]
        [Column(Order = 0)]
        [ForeignKey("Distribution")]
        [Required]
        public string CodDistribution { get; set; }

        [Key]
        [Column(Order = 1)]
        [ForeignKey("Injector")]
        [Required]
        public string CodInjector { get; set; }

        [XmlIgnore]
        public virtual Distribution Distribution { get; set; }
        [XmlIgnore]
        public virtual Injector Injector { get; set; }
    }
}
