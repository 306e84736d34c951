using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Seltefen.Models
{
    /// <summary>
    /// Livelli utente di visibilita' e abilitazione di un componente dell'interfaccia per una
    /// distribuzione; 0 lascia il default del componente.
    /// </summary>
    public class DistributionComponentUI
    {
        [Key]
        [Column(Order = 0)]
        [Required]
        public string CodDistribution { get; set; }

        [Key]
        [Column(Order = 1)]
        [Required]
        [Display(Name = "Codice Componente")]
        public string CodComponent { get; set; }

        [Display(Name = "Livello utente di visibilita'")]
        public int VisibleUserLevel { get; set; }

        [Display(Name = "Livello utente di abilitazione")]
        public int EnabledUserLevel { get; set; }
    }
}
