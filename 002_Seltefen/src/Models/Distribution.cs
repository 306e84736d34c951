/*
 * Holds the settings of one software distribution as an entity that Entity Framework stores and
 * XmlSerializer exports. The same data annotations serve both: Key, Required, ForeignKey and
 * NotMapped shape the table and validation, XmlElement and XmlIgnore shape the XML, and Display
 * gives the Italian form labels. Scalar settings and the logo go into both the table and the XML.
 * The related lists of dictionaries, maskings, firmwares, kits, injectors and sensors are kept out
 * of the XML. Properties marked both NotMapped and XmlIgnore exist only while the object is in
 * memory, for the editing forms.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Web;
using System;
using System.Xml.Serialization;
using System.ComponentModel.Design;

namespace Seltefen.Models
{
    public class Distribution
    {
        /// <summary>
        /// String primary key. Required makes a missing code fail validation with the Italian
        /// message before anything reaches the database.
        /// </summary>
        [Key]
        [Required(ErrorMessage = "Metti un codice")]
        [Display(Name = "Codice Distribuzione (senza spazi) *")]
        public string CodDistribution { get; set; }

        /// <summary>
        /// IsNullable makes a null value serialize as an element marked xsi:nil instead of being
        /// left out, so a reader can tell null from absent. Every string marked this way below
        /// works the same.
        /// </summary>
        [Display(Name = "Descrizione")]
        [XmlElement(IsNullable = true)]
        public string Description { get; set; }

        [Required]
        [Display(Name = "Nome *")]
        public string Name { get; set; }

        /// <summary>
        /// Stored as raw bytes. XmlSerializer writes a byte array as base64 text.
        /// </summary>
        [Display(Name = "Logo")]
        [XmlElement(IsNullable = true)]
        public byte[] Logo { get; set; }

        /// <summary>
        /// Typed as object and neither stored nor serialized. Only the bytes in Logo persist, so an
        /// uploaded file held here is kept only once it is copied into Logo.
        /// </summary>
        [NotMapped]
        [XmlIgnore]
        [Display(Name = "File del Logo (meglio se .png 450x150)")]
        public object LogoFile { get; set; }

        /// <summary>
        /// Form state only, never stored or exported.
        /// </summary>
        [NotMapped]
        [XmlIgnore]
        public bool IsEditing { get; set; }

        [Display(Name = "Set Parametri Autotaratura GPL")]
        [XmlElement(IsNullable = true)]
        public string CodTuneConfigGPL { get; set; }

        [Display(Name = "Set Parametri Autotaratura METANO")]
        [XmlElement(IsNullable = true)]
        public string CodTuneConfigCNG { get; set; }

        [Display(Name = "Nome Foglio di Stile")]
        [XmlElement(IsNullable = true)]
        public string ThemeName { get; set; }

        /// <summary>
        /// Not a column and not exported, so these codes exist only on the in-memory object.
        /// </summary>
        [NotMapped]
        [XmlIgnore]
        [Display(Name = "Codici sblocco Expert")]
        public string UnlockCodesExpert { get; set; }

        [NotMapped]
        [XmlIgnore]
        [Display(Name = "Codici sblocco SuperExpert")]
        public string UnlockCodesSuperExpert { get; set; }

        [Display(Name = "URL dello Share Drive con file ReleaseList")]
        [XmlElement(IsNullable = true)]
        public string URLReleaseList { get; set; }

        [Display(Name = "Master Password (8 carat) *")]
        [XmlElement(IsNullable = true)]
        public String MasterPassword { get; set; }

        [Display(Name = "Seriale Chiave Hardware")]
        [XmlElement(IsNullable = true)]
        public string HKSerial { get; set; }

        [Display(Name = "Tabelle Corrispondenza Chiave Hardware")]
        [XmlElement(IsNullable = true)]
        public string HKTables { get; set; }

        [Display(Name = "Nome Compagnia")]
        [XmlElement(IsNullable = true)]
        public string BrandName { get; set; }

        [Display(Name = "Cartella Dati in Documenti.. se nulla usa il campo Nome")]
        [XmlElement(IsNullable = true)]
        public string FolderData { get; set; }
        
        [Display(Name = "Codice Chiavetta BlueTooth. Max 10 caratteri")]
        [XmlElement(IsNullable = true)]
        public string BTKeyCode { get; set; }
        
        /// <summary>
        /// Plain bools like this carry no XML attribute and are written to the export as true or
        /// false, next to the string settings.
        /// </summary>
        [Display(Name = "Lavora SOLO OffLine")]
        public bool OnlyOffline { get; set; }

        [Display(Name = "Mostra la scelta del Demo")]
        public bool ShowDemoSelection { get; set; }

        [Display(Name = "Dizionario forzato in UPCASE")]
        public bool ShowUpcaseDictionary { get; set; }

        [Display(Name = "Consenti collegamento NoPassword")]
        public bool NoPasswordLevel { get; set; }

        [Display(Name = "Consenti SuperExpert permanente")]
        public bool SuperExpertPerm { get; set; }

        [Display(Name = "Consenti la selezione retta anche a ECU vergine")]
        public bool AllowLineResetWithBrandNewEcu { get; set; }

        [Display(Name = "Posizione del Cockpit")]
        public int CockpitPosition { get; set; }

        /// <summary>
        /// A non-nullable int foreign key, so under EF conventions the relationship is required and
        /// each distribution must point at an existing Hardware row. The navigation below has no
        /// XmlIgnore, so the referenced Hardware is exported with the distribution.
        /// </summary>
        [ForeignKey("OfflineHardware")]
        [Display(Name = "HW per default offline")]
        public int OfflineHardwareId { get; set; }

        public virtual Hardware OfflineHardware { get; set; }

        /// <summary>
        /// Virtual, so EF can lazy-load the list when proxies are enabled. XmlIgnore keeps the
        /// related records out of the export, like the other lists here.
        /// </summary>
        [Display(Name = "Elenco Dizionari Associati")]
        [XmlIgnore]
        public virtual List<Dictionar> Dictionars { get; set; }

        [XmlIgnore]
        public virtual List<ParameterDistributionMeasure> ParameterDistributionMeasures { get; set; }

        [Display(Name = "Elenco Maschiature Associate")]
        [XmlIgnore]
        public virtual List<Masking> Maskings { get; set; }

        [Display(Name = "Elenco Firmware Associati")]
        [XmlIgnore]
        public virtual List<Firmware> Firmwares { get; set; }

        [Display(Name = "Elenco Kit Associati")]
        [XmlIgnore]
        public virtual List<DistributionKit> DistributionKits { get; set; }
        
        [Display(Name = "Elenco Iniettori Associati")]
        [XmlIgnore]
        public virtual List<InjectorDistribution> InjectorDistributions { get; set; }

        [Display(Name = "Elenco Sensori di Livelo GAS Associati")]
        [XmlIgnore]
        public virtual List<GasLevelSensor> GasLevelSensors { get; set; }

        /// <summary>
        /// The four temperature-sensor lists are NotMapped, so EF neither loads nor saves them.
        /// They hold data only when other code fills them.
        /// </summary>
        [XmlIgnore]
        [NotMapped]
        public virtual List<DistributionGasTemperatureSensor> DistributionGasTemperatureSensors { get; set; }

        [XmlIgnore]
        [NotMapped]
        public virtual List<DistributionWaterTemperatureSensor> DistributionWaterTemperatureSensors { get; set; }

        [Display(Name = "Elenco Sensori di Temperatura GAS")]
        [XmlIgnore]
        [NotMapped]
        public virtual List<TemperatureSensor> GasTemperatureSensors { get; set; }

        [Display(Name = "Elenco Sensori di Temperatura ACQUA")]
        [XmlIgnore]
        [NotMapped]
        public virtual List<TemperatureSensor> WaterTemperatureSensors { get; set; }

        [Display(Name = "Elenco Sensori di Pressione")]
        [XmlIgnore]
        public virtual List<PressureSensor> PressureSensors { get; set; }

        [Display(Name = "Consenti selezione Sensore di pressione al reset")]
        public bool AllowResetSensPressSelection { get; set; }

        [Display(Name = "Elenco Sonde Lambda")]
        [XmlIgnore]
        public virtual List<LambdaSensor> LambdaSensors { get; set; }

        [Display(Name = "Abilita i vari report (a noi) tramite Email")]
        public bool EnableEmail { get; set; }

        
        [Display(Name = "Abilita il controllo e warning pre-scadenza")]
        public bool EnableExpireWarning { get; set; }

        /// <summary>
        /// A non-nullable DateTime, so an entity that was never set carries DateTime.MinValue
        /// rather than null.
        /// </summary>
        [Required(ErrorMessage = "La distribuzione DEVE avere una data di scadenza")]
        [Display(Name = "Data di scadenza per questa distribuzione")]
        public DateTime ExpireDate { get; set; }

        [Display(Name = "Abilita controllo licenza del SW")]
        public bool EnableLicense { get; set; }

        /// <summary>
        /// MinLength and MaxLength of the same value mean validation accepts exactly 32 bytes, and
        /// the IV base below exactly 16. A null array passes both checks.
        /// </summary>
        [Display(Name = "Base per ottenere la chiave di de/criptazione licenza")]
        [MinLength(32)]
        [MaxLength(32)]
        public byte[] LicenseKeyBase { get; set; }

        [Display(Name = "Base per ottenere l'IV di de/criptazione licenza")]
        [MinLength(16)]
        [MaxLength(16)]
        public byte[] LicenseIvBase { get; set; }

        [Display(Name = "Abilita i vari report (a noi) tramite Sentry")]
        public bool EnableSentry { get; set; }

        [Display(Name = "Abilita la selezione del commutatore a cockpit")]
        public bool EnableSwitchSelection { get; set; }

        [Display(Name = "Se durante l'export mette tutte le maschiature")]
        public bool HasAllMaskings { get; set; }

        [Display(Name = "Se il SW e' utilizzabile anche senza licenza con il livello \"Lite\"")]
        public bool HasLicenselessLevel { get; set; }

        [Display(Name = "Se il SW si connette a qualsiasi ECU risponda a READ_VERS senza controllare chi sia")]
        public bool ECUConnectNoCheck { get; set; }

        /// <summary>
        /// Stored in the table but, unlike the flags above, excluded from the export. The same
        /// holds for AutomaticSetupGeneration.
        /// </summary>
        [XmlIgnore]
        [Display(Name = "Questa distribuzione puo' essere installata (creare setup)")]
        public bool CanGenerateSetup { get; set; }

        [XmlIgnore]
        [Display(Name = "Il distributore automatico crea questa distribuzione (setup)")]
        public bool AutomaticSetupGeneration { get; set; }

    }
}
