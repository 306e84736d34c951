using System.ComponentModel.DataAnnotations;

namespace Seltefen.Models
{
    /// <summary>
    /// Microcontrollore di hardware e firmware (Hardware.MCUId, Firmware.MCUId).
    /// </summary>
    public class MCU
    {
        [Key]
        public int MCUId { get; set; }

        [Display(Name = "Nome")]
        public string Name { get; set; }
    }
}
