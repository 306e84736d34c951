using System;
using System.ComponentModel.DataAnnotations;
using System.Web;
using System.Xml.Serialization;

namespace Seltefen.Models
{
    /// <summary>
    /// Labels for enum parameters keyed by the value the driver returns; the three descriptions are
    /// stored and sent back as text, so changing them changes what the driver receives.
    /// </summary>
    public class EnumParameterType
    {
        /// <summary>
        /// Needed by Entity Framework and XmlSerializer to create instances; it sets no defaults,
        /// so the three descriptions start as null.
        /// </summary>
        public EnumParameterType()
        {

        }

        /// <summary>
        /// ID univoco. Piazza lo stesso valore che viene ritornato dal driver
        /// e in base al quale visualizza le stringhe seguenti a screen.
        /// </summary>
        [Key]
        public int IDEnumParaType { get; set; }

        /// <summary>
        /// La prima stringa Enum visualizzata. Viene passata al database e ritornata verso
        /// il software del driver, tienine conto.
        /// </summary>
        [XmlElement(IsNullable = true)]
        public string EnumDescription1 { get; set; }

        /// <summary>
        /// La seconda stringa Enum visualizzata. Viene passata al database e ritornata verso
        /// il software del driver, tienine conto.
        /// </summary>
        [XmlElement(IsNullable = true)]
        public string EnumDescription2 { get; set; }

        /// <summary>
        /// La terza stringa Enum visualizzata. Viene passata al database e ritornata verso
        /// il software del driver, tienine conto.
        /// </summary>
        [XmlElement(IsNullable = true)]
        public string EnumDescription3 { get; set; }

    }
}
