/*
 * Describes a lambda sensor entity keyed by CodSensor, with a millivolt range and front and rear
 * high and low thresholds, and links it to distributions through a virtual list.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;

namespace Seltefen.Models
{
	public class LambdaSensor
	{
		[Key]
		[Required]
		[Display(Name = "Codice Sonda Lambda")]
		public string CodSensor { get; set; }
		[Required]
		[Display(Name = "Nome")]
		public string Name { get; set; }
		[Required]
		[Display(Name = "Valore minimo (mv)")]
		public int Minmv { get; set; }

		[Required]
		[Display(Name = "Valore massimo (mv)")]
		public int Maxmv { get; set; }

		[Required]
		[Display(Name = "Valore soglia in alto, anteriore (mv)")]
		public int HighAnt { get; set; }

		[Required]
		[Display(Name = "Valore soglia in basso, anteriore (mv)")]
		public int LowAnt { get; set; }

		[Required]
		[Display(Name = "Valore soglia in alto, posteriore (mv)")]
		public int HighPost { get; set; }

		[Required]
		[Display(Name = "Valore soglia in basso, posteriore (mv)")]
		public int LowPost { get; set; }

		/// <summary>
		/// This is only a stored flag, and nothing in this class blocks edits when it is set.
		/// </summary>
		[Display(Name = "Modifiche Bloccate")]
		public bool Locked { get; set; }

		/// <summary>
		/// It is runtime-only, neither stored nor serialized.
		/// </summary>
		[NotMapped]
		[XmlIgnore]
		public bool IsEditing { get; set; }

		/// <summary>
		/// It is not stored in the database but is written to XML, as an xsi:nil element when null.
		/// </summary>
		[NotMapped]
		[XmlElement(IsNullable = true)]
		public string DistributionsCodList { get; set; }
		public virtual List<Distribution> Distributions { get; set; }
	}
}
