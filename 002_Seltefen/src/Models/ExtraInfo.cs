using System.ComponentModel.DataAnnotations;

namespace Seltefen.Models
{
    /// <summary>
    /// Versione e SHA dell'esportazione dati in uso.
    /// </summary>
    public class ExtraInfo
    {
        [Key]
        [Display(Name = "Versione esportazione dati")]
        public string DataExpVersion { get; set; }

        [Display(Name = "SHA esportazione dati")]
        public string DataExpSHA { get; set; }
    }
}
