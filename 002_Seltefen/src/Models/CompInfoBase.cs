/*
 * Database entity for a compensation table that also serializes to XML. DataFromECU is the only
 * member excluded from both storage and XML; it holds a table kept at run time.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data;
using System.Xml.Serialization;

namespace Seltefen.Models
{
    /// <summary>
    /// Tabella di compensazione: i parametri dei valori e dell'asse sono ValueStartWith e
    /// AxisStartWith seguiti dall'indice di riga; VisibilityMask ha un carattere "0"/"1" per riga.
    /// </summary>
    public class CompInfoBase
    {
        [Key]
        [Required]
        [Display(Name = "Codice Compensazione")]
        public string CodComp { get; set; }

        [Display(Name = "Prefisso parametri valore")]
        public string ValueStartWith { get; set; }

        /// <summary>
        /// AxisStartWith, VisibilityMask and the Trad and ParaName fields are marked nullable for
        /// XML, so a null is written as an explicit nil element. ValueStartWith has no such mark.
        /// </summary>
        [Display(Name = "Prefisso parametri asse")]
        [XmlElement(IsNullable = true)]
        public string AxisStartWith { get; set; }

        [Display(Name = "Numero righe")]
        public int Length { get; set; }

        [Display(Name = "Maschera di visibilita' righe")]
        [XmlElement(IsNullable = true)]
        public string VisibilityMask { get; set; }

        [XmlElement(IsNullable = true)]
        public string TradCol0 { get; set; }

        [XmlElement(IsNullable = true)]
        public string TradCol1 { get; set; }

        [XmlElement(IsNullable = true)]
        public string TradTitle { get; set; }

        [XmlElement(IsNullable = true)]
        public string ParaNameCurrValue { get; set; }

        /// <summary>
        /// Starts as an empty table rather than null, so readers need no null check unless
        /// something assigns null.
        /// </summary>
        [NotMapped]
        [XmlIgnore]
        public DataTable DataFromECU { get; set; } = new DataTable();
    }
}
