using Sentry;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Web;
using System.Xml.Serialization;

namespace Seltefen.Models
{
    /// <summary>
    /// Una distribuzione del SW e' una versione "ritagliata e adattata", con i suoi diversi parametri.
    /// I dati relativi alla distribuzione qui descritti derivano da campi fissi o calcolati.
    /// </summary>
    public class Distribution
    {
        /// <summary>
        /// Entity Framework and XmlSerializer both need a public parameterless constructor to build
        /// instances, so this one must stay even though it sets nothing; collections start out null
        /// until loaded or assigned.
        /// </summary>
        public Distribution()
        {
        }

        /// <summary>
        /// Codice univoco della distribuzione
        /// </summary>
        [Key]
        [Required(ErrorMessage = "Metti un codice")]
        [Display(Name = "Codice Distribuzione (senza spazi) *")]
        public string CodDistribution { get; set; }

        /// <summary>
        /// Descrizione della distribuzione
        /// </summary>
        [Display(Name = "Descrizione")]
        [XmlElement(IsNullable = true)]
        public string Description { get; set; }

        /// <summary>
        /// Nome distribuzione
        /// </summary>
        [Required]
        [Display(Name = "Nome *")]
        public string Name { get; set; }

        /// <summary>
        /// Logo distribuzione, <i>immagine da mostrare nella Home e nell'intestazione principale</i>
        /// </summary>
        [Display(Name = "Logo")]
        [XmlElement(IsNullable = true)]
        public byte[] Logo { get; set; }

        /// <summary>
        /// Nel logo a db (vedere campo mappato) va messo un file con immagine la cui dimensione sia proporzionata 3:1 o circa tipo 450x150 (2768x921) Num Colori Max 16
        /// retina slide 2768x921
        /// </summary>
        [NotMapped]
        [XmlIgnore]
        [Display(Name = "File del Logo (meglio se .png 450x150)")]
        public HttpPostedFileBase LogoFile { get; set; }

        /// <summary>
        /// Non utilizzato a DB
        /// </summary>
        [NotMapped]
        [XmlIgnore]
        public bool IsEditing { get; set; }

        /// <summary>
        /// Autotaratura GPL, set di parametri denominato come da campo se manca usa "Default"
        /// </summary>
        [Display(Name = "Set Parametri Autotaratura GPL")]
        [XmlElement(IsNullable = true)]
        public string CodTuneConfigGPL { get; set; }

        /// <summary>
        /// Autotaratura METANO, set di parametri denominato come da campo se manca usa "Default"
        /// </summary>
        [Display(Name = "Set Parametri Autotaratura METANO")]
        [XmlElement(IsNullable = true)]
        public string CodTuneConfigCNG { get; set; }

        /// <summary>
        /// Nome del foglio di stile da usare, di default uso il Default. Mettere SOLO il nome senza tipo file es: "Pippo", i file dei fogli sono in Content.
        /// Questa versione di .Net e HTML non permette di usare o cambiare l'attuale selezione del tema (es: cliccando su un'immagine.. ed e' questo il motivo per cui non viene utilizzato nello stesso modo il campo a DB per gli sfondi dei topbar delle distribuzioni.<br></br>
        /// da notare che sui fogli di STILE si possono mettere switch condizionali o variabili, ma NON funziona cambiare programmaticamente i valori delle variabili dei
        /// fogli (benche' compilati dal server nel codice HTML), che rimangono quelli iniziali.
        /// </summary>
        [Display(Name = "Nome Foglio di Stile")]
        [XmlElement(IsNullable = true)]
        public string ThemeName { get; set; }

        /// <summary>
        /// Nel Expert manager piazza i parametri a utente scegliere se rimuoverli o alzare via userlevel (NON STA ALLA RIGRA SUL SERVER)
        /// </summary>
        [NotMapped]
        [XmlIgnore]
        [Display(Name = "Codici sblocco Expert")]
        public string UnlockCodesExpert { get; set; }

        /// <summary>
        /// Nel <b>SuperExpert manager</b> piazza i parametri a utente scegliere se rimuoverli o alzare via userlevel (NON STA ALLA RIGRA SUL SERVER)
        /// </summary>
        [NotMapped]
        [XmlIgnore]
        [Display(Name = "Codici sblocco SuperExpert")]
        public string UnlockCodesSuperExpert { get; set; }

        /// <summary>
        /// Url di uno shared drive sul cloud da dove scaricare il file ReleaseList
        /// </summary>
        [Display(Name = "URL dello Share Drive con file ReleaseList")]
        [XmlElement(IsNullable = true)]
        public string URLReleaseList { get; set; }

        /// <summary>
        /// Master password della distribuzione (8 caratteri)
        /// </summary>
        [Display(Name = "Master Password (8 carat) *")]
        [XmlElement(IsNullable = true)]
        public string MasterPassword { get; set; }

        /// <summary>
        /// Seriale Chiave Hardware USB (vedi HKUptech)
        /// </summary>
        [Display(Name = "Seriale Chiave Hardware")]
        [XmlElement(IsNullable = true)]
        public string HKSerial { get; set; }

        /// <summary>
        /// Tabelle corrispondenza Hardware e Software (vedi HKUptech)
        /// </summary>
        [Display(Name = "Tabelle Corrispondenza Chiave Hardware")]
        [XmlElement(IsNullable = true)]
        public string HKTables { get; set; }

        /// <summary>
        /// Nome del costruttore. <i>Se metti tex come testo verra' ripetuta la stringa sotto il logo laddove possibile. Se lasci vuoto non mostra nulla, se metti una stringa usa quella.</i>
        /// </summary>
        [Display(Name = "Nome Compagnia")]
        [XmlElement(IsNullable = true)]
        public string BrandName { get; set; }

        /// <summary>
        /// Nome della cartella mette questi valori:<br></br><c>Environment.SpecialFolder.MyDocuments + "\" + Dist.FolderData + "\Projects\" </c><br></br>Se non lo metti usa il nome come in campo "Nome". Facendo cosi gestici piu' versioni anche seguendo vie diverse a seconda della distribuzione
        /// </summary>
        [Display(Name = "Cartella Dati in Documenti.. se nulla usa il campo Nome")]
        [XmlElement(IsNullable = true)]
        public string FolderData { get; set; }

        /// <summary>
        /// La distribuzione con questo codice viene resa visibile dalla chiavetta BlueTooth.. la chiavetta legge tramite il bluetooth il codice
        /// <br></br><b>Immettendo qui (max 10 caratteri) un valore come "CAT", la chiavetta BlueTooth diventera' visibile solo con quella distribuzione.. quando non piu' visibile sui cellulari provocherà l'uscita dal connect.
        /// <br></br>Usare la modifica della chiavetta BlueTooth nella pagina Bluetooth</b>
        /// </summary>
        [Display(Name = "Codice Chiavetta BlueTooth. Max 10 caratteri")]
        [XmlElement(IsNullable = true)]
        public string BTKeyCode { get; set; }

        /// <summary>
        /// Se TRUE il SW lavora SOLO offline e non cerca il RemoteServerName... se metti a true poi piazza il OfflineHardware
        /// </summary>
        [Display(Name = "Lavora SOLO OffLine")]
        public bool OnlyOffline { get; set; }

        /// <summary>
        /// Se true mostra la scelta demo (<i>di default e' false, usalo SOLO in ambienti di prova per i clienti</i>)
        /// </summary>
        [Display(Name = "Mostra la scelta del Demo")]
        public bool ShowDemoSelection { get; set; }

        /// <summary>
        /// Se true forza il Dizionario in UPCASE senza possibilita' di esclusione (<i>di default e' false, qualora la ECU supporti il dizionario misto l'operatore puo' richiedere UPCASE</i>)
        /// </summary>
        [Display(Name = "Dizionario forzato in UPCASE")]
        public bool ShowUpcaseDictionary { get; set; }

        /// <summary>
        /// Se true mostra la scelta di collegarsi senza password (<i>di default e' false, è come togliere la tastierina che prevede di immettere la password</i>)
        /// </summary>
        [Display(Name = "Consenti collegamento NoPassword")]
        public bool NoPasswordLevel { get; set; }

        /// <summary>
        /// Se true il SUPER_EXPERT è permanente (<i>di default e' false, se non specificato permette sola lettura oppure modifiche locali, correlandosi va su EXPERT in caso di SUPER_EXPERT</i>)
        /// </summary>
        [Display(Name = "Consenti SuperExpert permanente")]
        public bool SuperExpertPerm { get; set; }

        /// <summary>
        /// Se true la selezione della mappatura retta è selezionabile anche con ECU vergine (<i>di default e' false cioe' non va su nessuna riga</i>)
        /// </summary>
        [Display(Name = "Consenti la selezione retta anche a ECU vergine")]
        public bool AllowLineResetWithBrandNewEcu { get; set; }

        /// <summary>
        /// Plain int with no range attribute, so any value is stored as given; without a Required
        /// attribute a missing form value binds to zero.
        /// </summary>
        [Display(Name = "Posizione del Cockpit")]
        public int CockpitPosition { get; set; }

        /// <summary>
        /// L'ECU di Default se avviata senza connessione dal SW. Piazza un codice ECU univoco del tuo database.
        /// </summary>
        [ForeignKey("OfflineHardware")]
        [Display(Name = "HW per default offline")]
        public int OfflineHardwareId { get; set; }

        /// <summary>
        /// Il Database ECU per il lavoro offline, piazza qui la distribuzione offline corretta
        /// </summary>
        public virtual Hardware OfflineHardware { get; set; }

        /// <summary>
        /// Il dizionario serve per tradurre. Metti qui sotto i codici dei dizionari del database da associare a questa distribuzione. Quando apri la pagina potrai aggiungerne e toglierne
        /// </summary>
        [Display(Name = "Elenco Dizionari Associati")]
        [XmlIgnore]
        public virtual List<Dictionar> Dictionars { get; set; }

        /// <summary>
        /// Metti qui i rapporti ESCLUSIVI con altri campi del database usati dai parametri, serve a non mostrare nulla qualora non si siano usati campi particolari su specifiche Distribuzioni
        /// </summary>
        [XmlIgnore]
        public virtual List<ParameterDistributionMeasure> ParameterDistributionMeasures { get; set; }

        /// <summary>
        /// Elenco delle maschiature associati alla distribuzione.
        /// Se vuoto accetta di far entrare senza controllo di missione.
        /// Caso open-source, lavora in sola lettura, non ci sono listini prezzi ne distribuzioni di firmware autorizzate
        /// Avnedola maschiata e' possibile ottenere firmware specifici e speciali.
        /// <para>Da notare anche che la pagina dei listini ENCRIPA sul riferimento che ha la distribuzione come per i firmware con maschiature sovradimensionate.
        /// E' un motivo in piu' per cui le distribuzioni di firmware e le maschiature devono rispettare questa gerarchia, e in caso cosu' debbano usare i codici della distribuzione piu' grande, ammesso che vengano verificati a monte</para>
        /// </summary>
        [Display(Name = "Elenco Maschiature Associate")]
        [XmlIgnore]
        public virtual List<Masking> Maskings { get; set; }

        /// <summary>
        /// Elenco dei firmware associati alla distribuzione.
        /// </summary>
        [Display(Name = "Elenco Firmware Associati")]
        [XmlIgnore]
        public virtual List<Firmware> Firmwares { get; set; }

        /// <summary>
        /// Elenco dei kit associati alla distribuzione.
        /// </summary>
        [Display(Name = "Elenco Kit Associati")]
        [XmlIgnore]
        public virtual List<DistributionKit> DistributionKits { get; set; }

        /// <summary>
        /// Elenco degli iniettori associati alla distribuzione.
        /// </summary>
        [Display(Name = "Elenco Iniettori Associati")]
        [XmlIgnore]
        public virtual List<InjectorDistribution> InjectorDistributions { get; set; }

        /// <summary>
        /// Elenco dei Sensori di Livello GAS associati alla distribuzione.
        /// </summary>
        [Display(Name = "Elenco Sensori di Livelo GAS Associati")]
        [XmlIgnore]
        public virtual List<GasLevelSensor> GasLevelSensors { get; set; }

        /// <summary>
        /// NotMapped, so this list is never loaded or saved by Entity Framework and is also skipped
        /// in XML; whatever fills it must do so at runtime.
        /// </summary>
        [XmlIgnore]
        [NotMapped]
        public virtual List<DistributionGasTemperatureSensor> DistributionGasTemperatureSensors { get; set; }

        /// <summary>
        /// Like the gas list above, this is neither persisted nor serialized, so it is empty or
        /// null unless code sets it after loading.
        /// </summary>
        [XmlIgnore]
        [NotMapped]
        public virtual List<DistributionWaterTemperatureSensor> DistributionWaterTemperatureSensors { get; set; }

        /// <summary>
        /// Elenco dei Sensori di Temperatura associati alla distribuzione.
        /// </summary>
        [Display(Name = "Elenco Sensori di Temperatura GAS")]
        [XmlIgnore]
        [NotMapped]
        public virtual List<TemperatureSensor> GasTemperatureSensors { get; set; }

        /// <summary>
        /// Elenco dei Sensori di Temperatura associati alla distribuzione.
        /// </summary>
        [Display(Name = "Elenco Sensori di Temperatura ACQUA")]
        [XmlIgnore]
        [NotMapped]
        public virtual List<TemperatureSensor> WaterTemperatureSensors { get; set; }

        /// <summary>
        /// Elenco dei Sensori di Pressione associati alla distribuzione.
        /// </summary>
        [Display(Name = "Elenco Sensori di Pressione")]
        [XmlIgnore]
        public virtual List<PressureSensor> PressureSensors { get; set; }

        /// <summary>
        /// Se true permette la selezione del sensore da usare con reset gioco forza, rimane quello nele versioni precedenti
        /// </summary>
        [Display(Name = "Consenti selezione Sensore di pressione al reset")]
        public bool AllowResetSensPressSelection { get; set; }

        /// <summary>
        /// Elenco delle Sonde Lambda associate alla distribuzione.
        /// </summary>
        [Display(Name = "Elenco Sonde Lambda")]
        [XmlIgnore]
        public virtual List<LambdaSensor> LambdaSensors { get; set; }

        /// <summary>
        /// Se true abilita l'invio dei vari report tramite Email.
        /// </summary>
        [Display(Name = "Abilita i vari report (a noi) tramite Email")]
        public bool EnableEmail { get; set; }

        /// <summary>
        /// Se true, nel caso il <b>SW</b> scriva un Firmware in scadenza SCRIVERA COMUNQUE.<br/>
        /// Se false, blocchera' il SW con un messaggio informativo in modo che l'utente non possa piu' lavorare, va in un certo senso a sostiruire ExpireDate.
        /// </summary>
        [Display(Name = "Abilita il controllo e warning pre-scadenza")]
        public bool EnableExpireWarning { get; set; }

        /// <summary>
        /// La data di scadenza di questa distribuzione, controllata da File\Open, File\New, dopo la connessione. Dopo la data indicata viene bloccata e mostra un messaggio di avviso
        /// </summary>
        [Required(ErrorMessage = "La distribuzione DEVE avere una data di scadenza")]
        [Display(Name = "Data di scadenza per questa distribuzione")]
        public DateTime ExpireDate { get; set; }

        /// <summary>
        /// Con false i blocchi non ci sono, con true il SW all'avvio da messaggi e blocca.
        /// NON confondere con EnableLicense che serve a controllare il PC e non la distribuzione...
        /// </summary>
        [Display(Name = "Abilita controllo licenza del SW")]
        public bool EnableLicense { get; set; }

        /// <summary>
        /// Base per ricavare la PasswordBytes
        /// </summary>
        [Display(Name = "Base per ottenere la chiave di de/criptazione licenza")]
        [MinLength(32)]
        [MaxLength(32)]
        public byte[] LicenseKeyBase { get; set; }

        /// <summary>
        /// Base per ricavare i IvBytes
        /// </summary>
        [Display(Name = "Base per ottenere l'IV di de/criptazione licenza")]
        [MinLength(16)]
        [MaxLength(16)]
        public byte[] LicenseIvBase { get; set; }

        /// <summary>
        /// Se true, viene attivato l'invio dei vari report tramite Sentry.
        /// </summary>
        [Display(Name = "Abilita i vari report (a noi) tramite Sentry")]
        public bool EnableSentry { get; set; }

        /// <summary>
        /// Se fosse true abilita la selezione del commutatore presente a cockpit.
        /// E' meglio piazzarlo nell'H30, perché poi il sistema sceglie il modo di lavoro in base
        /// alla propria risposta, però in certi casi, vedi MP124H il cambiamento richiede un
        /// riavvio della targa e quindi e' meglio specificarlo in modo da mostrare un messaggio
        /// di spegnimento e riaccensione.
        /// </summary>
        [Display(Name = "Abilita la selezione del commutatore a cockpit")]
        public bool EnableSwitchSelection { get; set; }

        /// <summary>
        /// Se true a scadere delle maschiature associate alla distribuzione il SW metta tutte le maschiature in elenco
        /// e non solo quella attiva (<i>solo a impostazioni fabbrica, le maschiature speciali da distintivo arancio e fiamme rimangono
        /// tutte esplicitamente associate</i>).
        /// </summary>
        [Display(Name = "Se durante l'export mette tutte le maschiature")]
        public bool HasAllMaskings { get; set; }

        /// <summary>
        /// Se true permette l'inizio lavori del SW con un livello limitato di possibilita' anche senza licenza con livello "Lite" (<i>rispetto all'Expert manager e alla mappa</i>).
        /// </summary>
        [Display(Name = "Se il SW e' utilizzabile anche senza licenza con il livello \"Lite\"")]
        public bool HasLicenselessLevel { get; set; }

        /// <summary>
        /// Se true il SW non controlla il taglio della targa, sta all'utente sapere cosa disconnettere o connettere.
        /// </summary>
        [Display(Name = "Se il SW si connette a qualsiasi ECU risponda a READ_VERS senza controllare chi sia")]
        public bool ECUConnectNoCheck { get; set; }

        /// <summary>
        /// Se true questa distribuzione puo' essere installata (generazione del setup).
        /// </summary>
        [XmlIgnore]
        [Display(Name = "Questa distribuzione puo' essere installata (creare setup)")]
        public bool CanGenerateSetup { get; set; }

        /// <summary>
        /// Se true, nel caso il <b>DistributorManager</b> generi una distribuzione automaticamente, questa viene <b>installata in automatico</b>.
        /// Distribuzioni che non siano installabili sono configurate per l'installazione manuale.<br/>
        /// Richiede l'installazione di:
        /// <ul><li><b>fontforge</b>: <a href="https://fontforge.org/en-US/downloads/windows/"  target="_blank">.msi self-install</a></li>
        /// <li><b>toolKit generazione setup</b>: in cartella setup/utils/toolkit, (<a href="http://wixtoolset.org/releases/"  target="_blank">url wix3.11</a>), pagina download:<a href="http://wixtoolset.org/releases/"  target="_blank">wix3.11 partendo da http://wixtoolset.org/releases/</a><br/></li>
        /// </ul>
        /// </summary>
        [XmlIgnore]
        [Display(Name = "Il distributore automatico crea questa distribuzione (setup)")]
        public bool AutomaticSetupGeneration { get; set; }
    }
}
