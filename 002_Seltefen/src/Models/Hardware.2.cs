/*
 * Hardware describes one ECU hardware model as an entity: its database-generated key, the codes
 * and names shown internally or to customers, and a set of capability flags and channel counts.
 * Firmware points at it through the nullable HardwareId and Distribution through
 * OfflineHardwareId, while Firmwares and Maskings are the navigation lists back. IsEditing and OBD
 * are neither mapped to the database nor written to XML, and OBD is computed from the two OBD
 * flags on every read.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Web;
using System.Xml.Serialization;

namespace Seltefen.Models
{
    /// <summary>
    /// hardware caratteristico di interesse piu' generale. Prima creato, va associato ai firmware..
    /// </summary>
    public class Hardware
    {
        /// <summary>
        /// On an instance made with new, Firmwares and Maskings stay null until assigned or loaded,
        /// so check them before iterating.
        /// </summary>
        public Hardware()
        {
        }

        /// <summary>
        /// Codice SLxxx Descrittivo, il nome mostrato nel titolo in generale, o visibile al cliente
        /// </summary>
        [Required]
        [Display(Name = "Codice SLxxx")]
        public string CodHardware { get; set; }

        /// <summary>
        /// Internal name of the unit, kept apart from NameToUI, which is the customer-facing one.
        /// </summary>
        [Required]
        [Display(Name = "Nome Centralina (interno)")]
        public string HardwareName { get; set; }

        /// <summary>
        /// Cambia carattere e fa parte dei dati gestibili senza interventi nel SW
        /// </summary>
        [Display(Name = "Tipo Hardware (OLD)")]
        public int HWType { get; set; }

        /// <summary>
        /// Required on a non-nullable int or bool cannot detect a missing value in the model
        /// itself, because it defaults to 0 or false.
        /// </summary>
        [Required]
        [Display(Name = "N.Cilindri massimo")]
        public int NCil { get; set; }

        [Required]
        [Display(Name = "Nome ECU da mostrare al cliente")]
        public string NameToUI { get; set; }

        /// <summary>
        /// ID univoco da usare in piu' punti e da codificare dentro la ECU, per autoidentificazione
        /// </summary>
        [Key]
        [Column(Order = 0)]
        [Required]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        [Display(Name = "ID univoco")]
        public int HardwareId { get; set; }

        [Required]
        [Display(Name = "Numero pin a connettore")]
        public int NumPin { get; set; }

        [Required]
        [Display(Name = "Commutatore su linea seriale")]
        public bool HasSwitchAndSerialShared { get; set; }

        [Required]
        [Display(Name = "Sensore di pressione assoluta gas interno alla ECU")]
        public bool HasInternalGAPSensor { get; set; }

        [Required]
        [Display(Name = "Sensore di pressione assoluta vacuum interno alla ECU")]
        public bool HasInternalMAPSensor { get; set; }

        [Required]
        [Display(Name = "La ECU ha un pin a parte per la seconda elettrovalvola gas (e/o servizi)")]
        public bool HasSecondEvGas { get; set; }

        [Required]
        [Display(Name = "La ECU ha un pin a parte per leggere il segnale giri (da bobine o altro)")]
        public bool HasRPM { get; set; }

        [Required]
        [Display(Name = "La ECU puo' calcolare gli RPM dagli iniettori benzina")]
        public bool CanReadRPMFromInjector { get; set; }

        [Required]
        [Display(Name = "La ECU puo' contare tot impulsi prima di leggere gli RPM (es. albero camme)")]
        public bool HasRPMPulseCounter { get; set; }

        [Required]
        [Display(Name = "Il pin RPM puo' leggere segnali veloci (es. ruote foniche start-stop a 40 us)")]
        public bool HasRPMFastRead { get; set; }

        /// <summary>
        /// Distinct from HWType, whose display label marks it as the old type field.
        /// </summary>
        [Required]
        [Display(Name = "ID per tipologia del particolare HW (es. i tipi della AJ500, CPT, YPT, ...)")]
        public int TypeHW { get; set; }

        [Required]
        [Display(Name = "Revisione del Hardware")]
        public int Revision { get; set; }

        [Required]
        [Display(Name = "La ECU supporta la maschiatura")]
        public bool SupportCodeMask { get; set; }

        [Required]
        [Display(Name = "Genera automaticamente maschiature")]
        public bool GenerateCodeMask { get; set; }

        [Required]
        [Display(Name = "La ECU supporta l'OBD con standard CAN")]
        public bool HasObdCan { get; set; }

        [Required]
        [Display(Name = "La ECU supporta l'OBD con standard LIN (la ISO)")]
        public bool HasObdLin { get; set; }

        [Required]
        [Display(Name = "La ECU puo' essere aggiornata solo a chiave OFF?")]
        public bool UpdateNeedKeyOff { get; set; }

        /// <summary>
        /// Number of lambda inputs the ECU reads, counted separately from the emulated outputs
        /// below.
        /// </summary>
        [Required]
        [Display(Name = "Quanti stadi d'ingresso (lettura) Lambda")]
        public int NumLambdaInputChannels { get; set; }

        /// <summary>
        /// Number of lambda outputs the ECU can emulate.
        /// </summary>
        [Required]
        [Display(Name = "Quanti stadi d'uscita (emulazione) Lambda")]
        public int NumLambdaOutputChannels { get; set; }

        /// <summary>
        /// Because Firmware.HardwareId is nullable, a firmware can exist without appearing in any
        /// hardware's list.
        /// </summary>
        public virtual List<Firmware> Firmwares { get; set; }

        public virtual List<Masking> Maskings { get; set; }

        /// <summary>
        /// Edit-state flag for the UI only, so it is never stored or serialized.
        /// </summary>
        [NotMapped]
        [XmlIgnore]
        public bool IsEditing { get; set; }

        /// <summary>
        /// OBD di comodo derivato calcolato al momento se gestisce OBD_CAN o OBD_LIN
        /// </summary>
        [NotMapped]
        [XmlIgnore]
        public bool OBD
        {
            get
            {
                // True when either bus is supported, for example HasObdCan false and HasObdLin
                // true gives true, and only both false gives false. There is no setter, so change
                // the two flags instead.
                return HasObdCan || HasObdLin;
            }
        }
    }
}
