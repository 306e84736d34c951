/*
 * Entity Framework entity that assigns a dictionary to a user. Its key is the user plus the
 * dictionary, and it can name a reference dictionary.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;

namespace Seltefen.Models
{
    public class UserDictionar
    {
        [Key, Column(Order = 0)]
        [Required]
        [Display(Name = "Codice Utente")]
        public string UserID { get; set; }

        [Key, Column(Order = 1)]
        [Required]
        [Display(Name = "Codice Dizionario")]
        public string CodDictionar { get; set; }

        /// <summary>
        /// Is not part of the key and may be null; XmlSerializer writes null as xsi:nil.
        /// </summary>
        [Display(Name = "Codice Dizionario di riferimento")]
        [XmlElement(IsNullable = true)]
        public string CodDictionarReference { get; set; }
    }
}
