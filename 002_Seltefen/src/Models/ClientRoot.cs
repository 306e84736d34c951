using System.ComponentModel.DataAnnotations;

namespace Seltefen.Models
{
    /// <summary>
    /// Cliente radice (solo chiave e nome).
    /// </summary>
    public class ClientRoot
    {
        [Key]
        [Required]
        public string CodClientRoot { get; set; }

        [Display(Name = "Nome")]
        public string Name { get; set; }
    }
}
