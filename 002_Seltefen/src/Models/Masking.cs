/*
 * Entity for a masking record keyed by its text code, optionally tied to a Hardware row. ECUName
 * derives the label to display: the masking's own NameToUI first, then the hardware's NameToUI,
 * then a text built from Hardware.NumPin and Hardware.NCil. The remaining not-mapped members carry
 * in-memory state.
 */
namespace Seltefen.Models
{
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Xml.Serialization;

    public class Masking
    {
        [Key]
        [Required]
        [Display(Name = "Codice di Maschiatura ( testo )")]
        [XmlElement(IsNullable = true)]
        public string TextCode { get; set; }

        [Display(Name = "Nome")]
        [XmlElement(IsNullable = true)]
        public string Name { get; set; }

        /// <summary>
        /// HardwareId is nullable, so a masking can exist without hardware. In that case ECUName
        /// returns an empty string whenever NameToUI is blank.
        /// </summary>
        [ForeignKey("Hardware")]
        public int? HardwareId { get; set; }
        public virtual Hardware Hardware { get; set; }

        [Display(Name = "Nome ECU da mostrare al cliente (se non uguale all'HW di base)")]
        [XmlElement(IsNullable = true)]
        public string NameToUI { get; set; }

        #region Not Mapped

        [NotMapped]
        [XmlIgnore]
        public string ECUName
        {
            get
            {
                string retVal = string.Empty;
                // Whitespace-only names count as blank. Example: NameToUI blank, Hardware.NameToUI
                // blank, NumPin 24 and NCil 4 give "24P - 4C".
                if (!string.IsNullOrWhiteSpace(NameToUI)) retVal = NameToUI;
                else if (this.Hardware != null)
                {
                    if (!string.IsNullOrWhiteSpace(this.Hardware.NameToUI)) retVal = this.Hardware.NameToUI;
                    else retVal = string.Format("{0}P - {1}C", this.Hardware.NumPin, this.Hardware.NCil);
                }
                return retVal;
            }
        }

        [NotMapped]
        [XmlIgnore]
        public int WriteCount { get; set; }

        [NotMapped]
        [XmlIgnore]
        public string MaskTextRead { get; set; }

        [NotMapped]
        [XmlIgnore]
        public bool IsEditing { get; set; }

        /// <summary>
        /// This is not mapped but is still serialized to XML, so it is kept in exported data.
        /// </summary>
        [NotMapped]
        [XmlElement(IsNullable = true)]
        public string DistributionsCodList { get; set; }

        #endregion

        #region relations
        public virtual List<Distribution> Distributions { get; set; }
        #endregion
    }
}
