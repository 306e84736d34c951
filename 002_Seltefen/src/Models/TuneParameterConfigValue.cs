using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;

namespace Seltefen.Models
{
    /// <summary>
    /// Valore di un parametro di taratura per una configurazione; la chiave e' la coppia
    /// (CodTuneConfig, CodTuneParameter).
    /// </summary>
    public class TuneParameterConfigValue
    {
        [Key]
        [Column(Order = 0)]
        [ForeignKey("TuneConfig")]
        [Required]
        public string CodTuneConfig { get; set; }

        [Key]
        [Column(Order = 1)]
        [ForeignKey("TuneParameter")]
        [Required]
        public string CodTuneParameter { get; set; }

        [Display(Name = "Valore")]
        public int Value { get; set; }

        [XmlIgnore]
        public virtual TuneConfig TuneConfig { get; set; }
        [XmlIgnore]
        public virtual TuneParameter TuneParameter { get; set; }
    }
}
