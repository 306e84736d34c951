/*
 * Describes one firmware release: its version data, the hardware and MCU it belongs to, the linked
 * messages and timeout set, and two firmware images. The images are kept in the database only as
 * GZip-compressed UTF-8 bytes. FWFile and RawFile are string views over those byte columns:
 * setting one compresses into the matching array through CompressData, and reading one
 * decompresses through UncompressData, with nothing cached between calls. The Bypass flags and
 * IsEditing are neither stored nor exported and only carry choices during editing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Xml.Serialization;

namespace Seltefen.Models
{
	public class Firmware
	{
		[Key]
		[Display(Name = "Codice Firmware")]
		public string CodFirmware { get; set; }

		[Display(Name = "Descrizione")]
		[XmlElement(IsNullable = true)]
		public string Description { get; set; }

		[Display(Name = "Data rilascio firmware")]
		public DateTime Date { get; set; }

		[Display(Name = "Versione xx.xx")]
		public string Version { get; set; }

		[Display(Name = "Aggiornamento obbligatorio")]
		public bool UpdateMandatory { get; set; }

		[ForeignKey("Hardware")]
		public int? HardwareId { get; set; }
		public virtual Hardware Hardware { get; set; }

		public virtual List<FirmwareMessage> FirmwaresMessages { get; set; }

		[Display(Name = "Impostazione dei Timeout")]
		public int? IDSuperset { get; set; }
		public virtual Superset Superset { get; set; }

		[Display(Name = "Modifiche Bloccate")]
		public bool Locked { get; set; }

		[XmlIgnore]
		[Display(Name = "Memoria da escludere")]
		public string MemoryToExclude { get; set; }

		[Display(Name = "Memoria da scrivere")]
		public string MemoryToWrite { get; set; }

		[Display(Name = "File completo del Firmware (compresso)")]
		[XmlIgnore]
		public byte[] FWFileCompressed { get; set; }

		/// <summary>
		/// Every read decompresses the whole image again, so keep the returned string rather than
		/// reading the property repeatedly. Assigning null or an empty string sets FWFileCompressed
		/// to null.
		/// </summary>
		[Display(Name = "File completo del Firmware")]
		[NotMapped]
		[XmlIgnore]
		public string FWFile
		{
			get
			{
				return UncompressData(FWFileCompressed);
			}
			set
			{
				FWFileCompressed = CompressData(value);
			}
		}

		/// <summary>
		/// Unlike FWFileCompressed, this array has no XmlIgnore, so the ready-to-write image is
		/// exported as base64 of its compressed bytes.
		/// </summary>
		[Display(Name = "File del Firmware pronto per la scrittura (compresso)")]
		public byte[] RawFileCompressed { get; set; }

		[Display(Name = "File del Firmware pronto per la scrittura")]
		[NotMapped]
		[XmlIgnore]
		public string RawFile
		{
			get
			{
				return UncompressData(RawFileCompressed);
			}
			set
			{
				RawFileCompressed = CompressData(value);
			}
		}

		[Display(Name = "Codici traduzioni delle nuove caratteristiche")]
		[XmlElement(IsNullable = true)]
		public string NewFeatures { get; set; }

		[ForeignKey("MCU")]
		public int? MCUId { get; set; }
		public virtual MCU MCU { get; set; }


		#region helper method

		[NotMapped]
		[XmlIgnore]
		public bool IsEditing { get; set; }

		[NotMapped]
		[XmlIgnore]
		[Display(Name = "Bypass controllo congruenza MCU tra FW e HW associato")]
		public bool BypassCheckHWFW { get; set; }

		[NotMapped]
		[XmlIgnore]
		[Display(Name = "Bypass controllo congruenza nome FW in applicativo e loader (Fujitsu bypassa sempre, non ha nome loader)")]
		public bool BypassCheckAppLoad { get; set; }

		[NotMapped]
		[XmlIgnore]
		[Display(Name = "Bypass controllo congruenza tra nome all'interno del FW e quelli supportati da HW associato")]
		public bool BypassCheckHWSupp { get; set; }

		[NotMapped]
		[XmlIgnore]
		[Display(Name = "Bypass controllo congruenza ReadVers generato da quello salvato a DB")]
		public bool BypassCheckReadVers { get; set; }

		[NotMapped]
		[XmlIgnore]
		[Display(Name = "Bypass generazione info base (ReadVers, Data, Versione), serve per non sovrascrivere i dati messi a mano")]
		public bool BypassGenBasicInfo { get; set; }

		#endregion helper method

		#region helper Xml

		/// <summary>
		/// Exported with the firmware. Distribution.Firmwares is XmlIgnore, so serialization does
		/// not cycle back into this list.
		/// </summary>
		public virtual List<Distribution> Distributions { get; set; }

		[XmlIgnore]
		public virtual List<Map> Maps { get; set; }

		[XmlIgnore]
		public virtual List<CompInfoBase> CompInfoBases { get; set; }

		#endregion helper Xml

		#region other method

		/// <summary>
		/// Returns null for null or empty input, so an empty image comes back from UncompressData
		/// as null, not as an empty string.
		/// </summary>
		private byte[] CompressData(string data)
		{
			if (string.IsNullOrEmpty(data))
				return null;

			// ToArray runs only after the writer and gzip stream are disposed, which flushes the
			// last compressed block and trailer. MemoryStream.ToArray still works even though
			// disposing the gzip stream closed it.
			using (MemoryStream outFile = new MemoryStream())
			{
				using (GZipStream outZip = new GZipStream(outFile, CompressionMode.Compress))
				{
					using (StreamWriter inFile = new StreamWriter(outZip, Encoding.UTF8))
					{
						inFile.Write(data);
					}
				}

				return outFile.ToArray();
			}
		}

		/// <summary>
		/// Treats null and zero-length arrays as no data and returns null. Otherwise it reads the
		/// whole gzip stream back as UTF-8 text, so bytes that are not gzip data make the read
		/// throw.
		/// </summary>
		private string UncompressData(byte[] compressedData)
		{
			if (compressedData == null || compressedData.Length == 0)
				return null;

			using (MemoryStream inFile = new MemoryStream(compressedData))
			{
				using (GZipStream zip = new GZipStream(inFile, CompressionMode.Decompress))
				{
					using (StreamReader outFile = new StreamReader(zip, Encoding.UTF8))
					{
						return outFile.ReadToEnd();
					}
				}
			}
		}

		#endregion other method
	}
}
