/*
 * Defines a unit of measure with a string code as key, a conversion multiplier, an optional
 * display format mask, an optional translation code, and the parameter-distribution links that use
 * it.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;

namespace Seltefen.Models
{
	public class Measure
	{
		[Key]
		[Required]
        [Display(Name = "Codice Unità di Misura")]
		public string CodMeasure { get; set; }

        [Display(Name = "Nome")]
		public string Name { get; set; }

        /// <summary>
        /// A double multiplier with no default set here, so an unset value is 0.
        /// </summary>
        [Display(Name = "Moltiplicatore di conversione")]
		public double Conversion { get; set; }
        
        [Display(Name="Maschera di formattazione #.#00")]
        [XmlElement(IsNullable=true)]
        public string Format { get; set; }

        [Display(Name="Traduzione")]
        [XmlElement(IsNullable=true)]
        public string CodTranslation { get; set; }

		#region helper method


		[NotMapped]
		[XmlIgnore]
		public bool IsEditing { get; set; }

		#endregion helper method

		#region Helper Xml

		public virtual List<ParameterDistributionMeasure> ParameterDistributionMeasures { get; set; }

		#endregion Helper Xml

		#region Helper Prop

		/// <summary>
		/// Text used only at runtime, neither stored nor exported.
		/// </summary>
		[NotMapped]
		[XmlIgnore]
		public string TranslationXRuntime { get; set; }

		#endregion Helper Prop
	}
}
