/*
 * Stores one row of up to three optional description strings under an integer key, each written to
 * XML as xsi:nil when null.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;

namespace Seltefen.Models
{
    public class EnumParameterType
    {
        [Key]
        public int IDEnumParaType { get; set; }

        [XmlElement(IsNullable = true)]
        public string EnumDescription1 { get; set; }

        [XmlElement(IsNullable = true)]
        public string EnumDescription2 { get; set; }

        [XmlElement(IsNullable = true)]
        public string EnumDescription3 { get; set; }
    }
}
