using System.ComponentModel.DataAnnotations;

namespace Seltefen.Models
{
    /// <summary>
    /// Parametro di taratura; il valore per configurazione sta in TuneParameterConfigValue.
    /// </summary>
    public class TuneParameter
    {
        [Key]
        [Required]
        [Display(Name = "Codice Parametro Taratura")]
        public string CodTuneParameter { get; set; }
    }
}
