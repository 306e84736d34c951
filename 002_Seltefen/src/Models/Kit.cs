/*
 * Describes a kit entity keyed by the string CodKit. Virtual lists link it to its distributions
 * and to injector-tune profile pairs, and it can be serialized to XML as well as stored in the
 * database.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;

namespace Seltefen.Models
{
	public class Kit
	{
		[Key]
		[Required]
		[Display(Name = "Codice Kit")]
		public string CodKit { get; set; }

		[Display(Name = "Nome")]
		public string Name { get; set; }

		[XmlElement(IsNullable = true)]
		[Display(Name = "Descrizione")]
		public string Description { get; set; }

		[Display(Name = "Identificativo del Kit salvato in Centralina")]
		public int ConfigEcu { get; set; }

		/// <summary>
		/// It is kept in the database but excluded from XML.
		/// </summary>
		[Display(Name = "Stile della mappa/retta carburazione")]
		[XmlIgnore]
		public int TableCarburationStyle { get; set; }

		[NotMapped]
		public bool IsDefaultOffline { get; set; }

		[NotMapped]
		[XmlIgnore]
		public bool IsEditing { get; set; }


		/// <summary>
		/// This helper has no database column and is carried only in XML, where null appears as an
		/// xsi:nil element.
		/// </summary>
		[NotMapped]
		[XmlElement(IsNullable = true)]
		public string DistributionsCodList { get; set; }

		public virtual List<DistributionKit> DistributionKits { get; set; }

		[Display(Name = "Associazione Iniettori-Profili")]
		public virtual List<InjectorKitTuneProfile> InjectorKitTuneProfiles { get; set; }
	}
}
