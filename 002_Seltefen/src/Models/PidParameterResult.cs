/*
 * Lookup row mapping a PidParameter code and an integer value to a translation code. All three
 * columns form the composite key, so one value can map to several translations.
 * PidParameter.CalcValue takes the first match it finds.
 */
namespace Seltefen.Models
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    public class PidParameterResult
    {
        [Key]
        [Column(Order = 0)]
        [Required]
        [Display(Name = "Codice PidParameter")]
        public string CodPidParameter { get; set; }

        [Key]
        [Column(Order = 1)]
        [Required]
        [Display(Name = "Valore")]
        public int Value { get; set; }

        [Key]
        [Column(Order = 2)]
        [Required]
        [Display(Name = "Codice traduzione")]
        public string CodTranslation { get; set; }
    }
}
