/*
 * Database entity that pairs a distribution with one of its unlock codes.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Seltefen.Models
{
    /// <summary>
    /// Codice di sblocco di una distribuzione.
    /// </summary>
    public class DistributionUnlockCode
    {
        [Key]
        [Column(Order = 0)]
        [Required]
        public string CodDistribution { get; set; }

        /// <summary>
        /// Part of the key, so a distribution may hold several codes but none twice.
        /// </summary>
        [Key]
        [Column(Order = 1)]
        [Required]
        public string UnlockCode { get; set; }
    }
}
