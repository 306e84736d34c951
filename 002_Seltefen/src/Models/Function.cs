/*
 * Stores a named software function, keyed by a string code, with its creation date.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Web;
using System;
using System.Xml.Serialization;

namespace Seltefen.Models
{
	public class Function
	{
		[Key]
        [Required]
        [Display(Name = "Codice Funzionalità")]
		public string CodFunction { get; set; }

        [Required]
		[Display(Name = "Nome")]
		public string Name { get; set; }

        /// <summary>
        /// Kept in the database but left out of the XML export.
        /// </summary>
        [Display(Name = "Descrizione")]
		[XmlIgnore]
		public string Description { get; set; }

        [Display(Name = "Data Creazione")]
		public DateTime CreateDate{get;set;}

		#region helper method

		/// <summary>
		/// Form state only, never stored or exported.
		/// </summary>
		[NotMapped]
		[XmlIgnore]
		public bool IsEditing { get; set; }

		#endregion helper method


	}
}
