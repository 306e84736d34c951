/*
 * Entity for a dictionary record keyed by CodDictionar, holding a name, an ISO code, an integer
 * code page and an optional image name. It has virtual navigation lists to Distribution and
 * Translation entities. IsEditing and DistributionsCodList are kept out of the database.
 */
namespace Seltefen.Models
{
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Xml.Serialization;

    public class Dictionar
    {

        [Key]
        [Required]
        [Display(Name = "Codice Dizionario *")]
        public string CodDictionar { get; set; }

        [Display(Name = "Descrizione")]
        [XmlElement(IsNullable = true)]
        public string Description { get; set; }

        [Required]
        [Display(Name = "Nome *")]
        public string Name { get; set; }

        [Display(Name = "Nome immagine bandierina")]
        [XmlElement(IsNullable = true)]
        public string ImgName { get; set; }

        [Required]
        [Display(Name = "Codice Lingua ISO 2 Lettere *")]
        public string LanguageIsoCode { get; set; }

        [Required]
        [Display(Name = "Codice Lingua Numerico *")]
        public int LanguageCodePage { get; set; }

        #region Not mapped

        [NotMapped]
        [XmlIgnore]
        public bool IsEditing { get; set; }

        /// <summary>
        /// This is not mapped to the database but, unlike IsEditing, is still written to XML. It
        /// therefore travels with exported data as a plain string that is not parsed here.
        /// </summary>
        [NotMapped]
        [XmlElement(IsNullable = true)]
        public string DistributionsCodList { get; set; }

        #endregion

        #region relations

        /// <summary>
        /// These lists have no initializer, so they are null on an instance created with new until
        /// something assigns them. Being virtual lets Entity Framework override them on its
        /// proxies.
        /// </summary>
        public virtual List<Distribution> Distributions { get; set; }

        public virtual List<Translation> Translations { get; set; }

        #endregion
    }
}
