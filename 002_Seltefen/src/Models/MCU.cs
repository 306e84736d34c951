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

        /// <summary>
        /// Where the application's version, date and description sit in the firmware image
        /// (read by FwInfo from a firmware file); the loader's the same way, its description
        /// optional.
        /// </summary>
        public long AddressAppVerMajor { get; set; }
        public long AddressAppVerMinor { get; set; }
        public long AddressAppDateDay { get; set; }
        public long AddressAppDateMonth { get; set; }
        public long AddressAppDateYear { get; set; }
        public long AddressAppDesc { get; set; }
        public uint AddressAppDescLength { get; set; }

        public long AddressLoaderVerMajor { get; set; }
        public long AddressLoaderVerMinor { get; set; }
        public long AddressLoaderDateDay { get; set; }
        public long AddressLoaderDateMonth { get; set; }
        public long AddressLoaderDateYear { get; set; }
        public long? AddressLoaderDesc { get; set; }
        public long? AddressLoaderDescLength { get; set; }
    }
}
