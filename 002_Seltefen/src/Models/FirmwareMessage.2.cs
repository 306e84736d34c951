using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Web;

namespace Seltefen.Models
{
    /// <summary>
    /// Join entity between Firmware and Message with a composite key; Column Order fixes key order
    /// to CodFirmware then CodMessage, so each pair may appear once.
    /// </summary>
    public class FirmwareMessage
    {
        /// <summary>
        /// Parameterless constructor required by Entity Framework; it sets nothing.
        /// </summary>
        public FirmwareMessage()
        {

        }

        /// <summary>
        /// Codice Firmware del quale il database messaggi specifica caratteristiche.
        /// </summary>
        [Key]
        [Column(Order = 0)]
        public string CodFirmware { get; set; }

        /// <summary>
        /// Codice messaggio che un firmware tira in causa, di cosa ha bisogno. 
        /// </summary>
        [Key]
        [Column(Order = 1)]
        public string CodMessage { get; set; }

        /// <summary>
        /// TimeOut da usare con questo Firmware, se Null prende il timeout in base alla ECU associata.
        /// Se invece specificato userà le impostazioni del timeout associate.<br></br>
        /// Si puo' usare per mettere in sicurezza le operazioni puntuali degli utenti con cellulari potenti o firmware particolari, mantenendo quelle
        /// generali per i vecchi firmware o per clienti piu' orientati a ottimizzare il tempo.
        /// </summary>
        public int? IDSuperset { get; set; }
        
        /// <summary>
        /// Not virtual, so Entity Framework will not lazy-load it; it stays null unless loaded with
        /// Include or attached explicitly.
        /// </summary>
        public Firmware Firmware { get; set; }

        /// <summary>
        /// Not virtual like Firmware above, so it needs eager or explicit loading before use.
        /// </summary>
        public Message Message { get; set; }

        /// <summary>
        /// Optional and not virtual: null when IDSuperset is null, and also null until explicitly
        /// loaded even when the id is set.
        /// </summary>
        public Superset Superset { get; set; }
    }
}
