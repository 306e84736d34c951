/*
 * Joins a kit to a map, holding that pair's map and axis data as strings and, optionally, the tune
 * profile the default was generated from.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;

namespace Seltefen.Models
{
	public class KitMap
	{

		/// <summary>
		/// CodKit and CodMap form a composite key, and Column Order fixes their order within it, so
		/// each kit-map pair has at most one row.
		/// </summary>
		[Key]
		[Column(Order = 0)]
		[ForeignKey("Kit")]
		[Display(Name = "Codice Kit")]
		[Required]
		public string CodKit { get; set; }

		public virtual Kit Kit { get; set; }

		[Key]
		[Column(Order = 1)]
		[ForeignKey("Map")]
		[Display(Name = "Codice Mappa")]
		[Required]
		public string CodMap { get; set; }

		public virtual Map Map { get; set; }


		[Display(Name = "Dati Mappa")]
		public string MapData { get; set; }

        [Display(Name = "Dati Asse Conversione X")]
        public string AxisXData { get; set; }

        [Display(Name = "Dati Asse Conversione Y")]
        public string AxisYData { get; set; }

        [Display(Name = "Profilo iniettore usato per generare default (NON modificare a mano)")]
		[ForeignKey("TuneProfile")]
		[XmlElement(IsNullable = true)]
		public string CodTuneProfile { get; set; }
		public virtual TuneProfile TuneProfile { get; set; }
	}
}
