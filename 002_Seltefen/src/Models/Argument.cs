using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;

namespace Seltefen.Models
{
    /// <summary>
    /// Argomento da inviare o ricevere per comporre un messaggio; MessageArgument lo lega al
    /// messaggio in una posizione.
    /// </summary>
    public class Argument
    {
        [Key]
        [Required]
        [Display(Name = "Codice Argomento")]
        public string CodArgument { get; set; }

        [XmlIgnore]
        public virtual List<MessageArgument> MessageArguments { get; set; }
    }
}
