/*
 * Describes one ECU hardware model: its identification codes, connector and cylinder limits, the
 * sensors and inputs it has, OBD and lambda capabilities, and its linked firmwares and maskings.
 * The supported firmware names live in a private array exposed as HWSupportedFWs.
 * HWSupportedFWs_DB turns that array into one comma-joined string and back, and that string is the
 * form that is stored and exported. OBD is a flag derived from the two OBD properties.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Web;
using System.Xml.Serialization;

namespace Seltefen.Models
{
	public class Hardware
	{
		#region local variable

		/// <summary>
		/// Shared backing store for both HWSupportedFWs and HWSupportedFWs_DB. Writing either
		/// property replaces this array.
		/// </summary>
		[NotMapped]
		[XmlIgnore]
		string[] _hwSupportedFWs;

		#endregion local variable

		#region PROPRIETA

		/// <summary>
		/// Required but not the key, which is HardwareId below, so this code is an ordinary column.
		/// </summary>
		[Required]
        [Display(Name = "Codice SLxxx")]
		public string CodHardware { get; set; }

		[Required]
        [Display(Name = "Nome Centralina (interno)")]
		public string HardwareName { get; set; }

        [Display(Name = "Tipo Hardware (OLD)")]
		public int HWType { get; set; }

		[Required]
        [Display(Name = "N.Cilindri massimo")]
		public int NCil { get; set; }

		[Required]
        [Display(Name = "Nome ECU da mostrare al cliente")]
		public string NameToUI { get; set; }

		/// <summary>
		/// Identity column: the database assigns the value on insert, so a new Hardware holds 0
		/// here until it is saved.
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

		//True = Hardware with commutator & switch(serial) shared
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

		[Required]
        [Display(Name = "Quanti stadi d'ingresso (lettura) Lambda")]
		public int NumLambdaInputChannels { get; set; }

		[Required]
        [Display(Name = "Quanti stadi d'uscita (emulazione) Lambda")]
		public int NumLambdaOutputChannels { get; set; }

		/// <summary>
		/// Inverse side of Firmware.HardwareId. Virtual, so EF can lazy-load it.
		/// </summary>
		public virtual List<Firmware> Firmwares { get; set; }

		public virtual List<Masking> Maskings { get; set; }

		[ForeignKey("MCU")]
		public int? MCUId { get; set; }
		public virtual MCU MCU { get; set; }

		[NotMapped]
		[XmlIgnore]
		public string[] HWSupportedFWs
		{
			get
			{
				return _hwSupportedFWs;
			}
			set
			{
				_hwSupportedFWs = value;
			}
		}

		 
		/// <summary>
		/// Mapped and serialized in place of the array. For example, {"A","B"} reads as "A,B", and
		/// setting "A,B" gives {"A","B"}. The setter splits on every comma, so a name containing a
		/// comma comes back as two entries, and "A,,B" yields an empty middle entry.
		/// </summary>
		[Required]
        [Display(Name = "N.Cilindri massimo")]
		public string HWSupportedFWs_DB
		{
			get
			{
				return string.Join(",", HWSupportedFWs);
			}
			set
			{
				_hwSupportedFWs = value.Split(',');
			}
		}

		#endregion PROPRIETA


		#region helper method

		[NotMapped]
		[XmlIgnore]
		public bool IsEditing { get; set; }

		#endregion helper method

		#region Helper Proprety

		/// <summary>
		/// Read-only and computed on each access: true when the ECU has OBD over CAN, LIN or both.
		/// </summary>
		[NotMapped]
		[XmlIgnore]
		public bool OBD
		{
			get
			{
				return HasObdCan || HasObdLin;
			}
			
		}

		#endregion Helper Proprety
	}
}
