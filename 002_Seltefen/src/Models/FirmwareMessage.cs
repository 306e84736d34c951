/*
 * Links a firmware to a message through a two-part key of firmware code and message code, with an
 * optional timeout set on the link.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Web;

namespace Seltefen.Models
{
	public class FirmwareMessage
	{
		/// <summary>
		/// Column Order fixes the order of the composite key parts, which EF6 requires when several
		/// properties carry Key.
		/// </summary>
		[Key]
		[Column(Order = 0)]
		public string CodFirmware { get; set; }

		[Key]
		[Column(Order = 1)]
		public string CodMessage { get; set; }

		public int? IDSuperset { get; set; }

		public Firmware Firmware { get; set; }
		public Message Message { get; set; }
		public Superset Superset { get; set; }
	}
}
