using System.ComponentModel.DataAnnotations;

namespace Seltefen.Models
{
    /// <summary>
    /// Configurazione di taratura (Distribution.CodTuneConfigGPL / CodTuneConfigCNG).
    /// </summary>
    public class TuneConfig
    {
        [Key]
        [Required]
        [Display(Name = "Codice Configurazione Taratura")]
        public string CodTuneConfig { get; set; }
    }
}
