using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using Seltefen.Common;
using Seltefen.Models;
using Seltefen.Repo;

namespace Seltefen.Priv
{
    /// <summary>
    /// Punto d'accesso unico del programma (Dispaccio.Instance): dati della distribuzione e della
    /// centralina in uso, traduzioni, motore di comunicazione, coda di scrittura dei parametri,
    /// impostazioni utente, cartelle di lavoro e stato di licenza. E' creato al primo accesso,
    /// anche da un thread in background.
    /// </summary>
    public class Dispaccio : IDisposable
    {
        private static readonly Lazy<Dispaccio> instance = new Lazy<Dispaccio>(() => new Dispaccio());

        public static Dispaccio Instance
        {
            get { return instance.Value; }
        }

        /// <summary>
        /// Versione di Windows in testo leggibile.
        /// </summary>
        public static string OSFriendlyVersion { get; set; }

        /// <summary>
        /// Al primo accesso: dati della distribuzione, cartelle, impostazioni utente, versioni,
        /// dizionari e traduzioni, liste della distribuzione e identita' del PC.
        /// </summary>
        private Dispaccio()
        {
            OSFriendlyVersion = RuntimeInformation.OSDescription;

            Rep = new Repository();
            DataExport data = Rep.Data;
            // L'esportazione e' quella della distribuzione installata; se ne porta piu' d'una
            // vale quella di riserva.
            DistributionInUse = data.Distributions.Count == 1
                ? data.Distributions[0]
                : data.Distributions.FirstOrDefault(x => x.CodDistribution == AdministratorEnum.DistributionFallback) ?? data.Distributions.FirstOrDefault();
            // I codici di sblocco non stanno nell'esportazione: senza codici sono vuoti.
            DistributionInUse.UnlockCodesExpert ??= string.Empty;
            DistributionInUse.UnlockCodesSuperExpert ??= string.Empty;

            string folderData = string.IsNullOrWhiteSpace(DistributionInUse.FolderData) ? DistributionInUse.Name : DistributionInUse.FolderData;
            Folders = new Folders(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), folderData));
            UserProfileSettingsInUse = UserProfileSettings.Load(Folders.UserSettingsFile);
            Nextcloud = new Nextcloud();

            VersionAutrDll.SemVer = GitVersionInformation.SemVer;
            VersionAutrDll.MajorMinorPatch = GitVersionInformation.MajorMinorPatch;
            VersionAutrDll.CommitDate = GitVersionInformation.CommitDate;
            VersionAutrDll.CommitSha = GitVersionInformation.Sha;

            DictionarList = data.Dictionars.ToList();
            CaricaTraduzioni(UserProfileSettingsInUse.CodDictionar ?? AdministratorEnum.Dictionar);

            string cod = DistributionInUse.CodDistribution;
            DistributionComponentUIList = data.DistributionComponentUIs.Where(x => x.CodDistribution == cod).ToList();
            PressureSensorList = data.PressureSensors.ToList();
            GasLevelSensorList = data.GasLevelSensors.ToList();
            LambdaSensorList = data.LambdaSensors.ToList();
            GasTemperatureSensorList = data.TemperatureSensors.Where(t => data.DistributionGasTemperatureSensors.Any(x => x.CodDistribution == cod && x.CodSensor == t.CodSensor)).ToList();
            WaterTemperatureSensorList = data.TemperatureSensors.Where(t => data.DistributionWaterTemperatureSensors.Any(x => x.CodDistribution == cod && x.CodSensor == t.CodSensor)).ToList();
            InjectorList = data.Injectors.ToList();
            KitList = data.Kits.ToList();
            MaskingList = data.Maskings.ToList();
            FirmwarerList = data.Firmwares.ToList();
            ParameterValuesList = data.ParameterValues.ToList();
            InjectorKitTuneProfileList = data.InjectorKitTuneProfiles.ToList();
            PidParameterList = data.PidParameters.ToList();
            PidParameterResultsList = data.PidParameterResults.ToList();
            MeasureList = data.Measures.ToList();
            ExtraInfoList = data.ExtraInfos.ToList();
            TuneParameterConfigValuesList = Rep.GetAllTuneParameterConfigValues().Where(x => x.CodTuneConfig == DistributionInUse.CodTuneConfigGPL).ToList();

            using (MD5 md5 = MD5.Create())
            {
                UID_PC = string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName)).Select(x => x.ToString("X2")));
            }
            Country = new Shared().GetCountryBySettings()?.TwoLetterISORegionName;
            IsPCFentalia = string.Equals(Environment.UserDomainName, "FENTALIA", StringComparison.OrdinalIgnoreCase);
        }

        #region Oggetti principali

        public ViewModelOne ViewModelOneInstance { get; set; }

        /// <summary>
        /// Agganci all'interfaccia; l'applicazione vi mette la propria classe derivata all'avvio.
        /// </summary>
        public CommonUse CommonUseIntance { get; set; } = new CommonUse();

        /// <summary>
        /// Motore di comunicazione in uso (seriale o Bluetooth); null se non creato.
        /// </summary>
        public ComunicationBase MotoreComunicazione { get; set; }

        /// <summary>
        /// Coda delle scritture dei parametri.
        /// </summary>
        public ParameterWriteQueue Plist { get; } = new ParameterWriteQueue();

        public Repository Rep { get; set; }

        public Folders Folders { get; set; }

        public UserProfileSettings UserProfileSettingsInUse { get; set; }

        public Nextcloud Nextcloud { get; set; }

        public Version VersionSW { get; } = new Version();

        public Version VersionAutrDll { get; } = new Version();

        public Version VersionMelnetorDll { get; } = new Version();

        public Distribution DistributionInUse { get; set; }

        public Dictionar DictionarInUse { get; set; }

        #endregion

        #region Liste

        public List<MessageParameter> MessageParameterList { get; set; } = new List<MessageParameter>();
        public List<Map> Maps { get; set; } = new List<Map>();
        public List<TuneParameterConfigValue> TuneParameterConfigValuesList { get; set; } = new List<TuneParameterConfigValue>();
        public List<Injector> InjectorList { get; set; } = new List<Injector>();
        public List<Dictionar> DictionarList { get; set; } = new List<Dictionar>();
        public List<LambdaSensor> LambdaSensorList { get; set; } = new List<LambdaSensor>();
        /// <summary>
        /// PID supportati dalla ECU OBD, in esadecimale.
        /// </summary>
        public List<string> PidSupportedList { get; set; } = new List<string>();
        public List<Message> MessageList { get; set; } = new List<Message>();
        public List<Firmware> FirmwarerList { get; set; } = new List<Firmware>();
        public List<PressureSensor> PressureSensorList { get; set; } = new List<PressureSensor>();
        public List<PidParameter> PidParameterList { get; set; } = new List<PidParameter>();
        public List<TemperatureSensor> GasTemperatureSensorList { get; set; } = new List<TemperatureSensor>();
        public List<TemperatureSensor> WaterTemperatureSensorList { get; set; } = new List<TemperatureSensor>();
        public List<DistributionComponentUI> DistributionComponentUIList { get; set; } = new List<DistributionComponentUI>();
        public List<GasLevelSensor> GasLevelSensorList { get; set; } = new List<GasLevelSensor>();
        public List<Parameter> ParameterList { get; set; } = new List<Parameter>();
        public List<ParameterValue> ParameterValuesList { get; set; } = new List<ParameterValue>();
        /// <summary>
        /// Traduzioni del dizionario in uso.
        /// </summary>
        public List<Translation> TranslationList { get; set; } = new List<Translation>();
        public List<Masking> MaskingList { get; set; } = new List<Masking>();
        public List<Kit> KitList { get; set; } = new List<Kit>();
        public List<ExtraInfo> ExtraInfoList { get; set; } = new List<ExtraInfo>();
        public List<CompInfoBase> Comps { get; set; } = new List<CompInfoBase>();
        public List<Command> CommandList { get; set; } = new List<Command>();
        public List<InjectorKitTuneProfile> InjectorKitTuneProfileList { get; set; } = new List<InjectorKitTuneProfile>();
        public List<PidParameterResult> PidParameterResultsList { get; set; } = new List<PidParameterResult>();
        public List<Measure> MeasureList { get; set; } = new List<Measure>();
        /// <summary>
        /// Celle selezionate nella griglia della mappa, condivise tra le finestre.
        /// </summary>
        public List<KeyValuePair<int, int>> cellIndexes { get; set; } = new List<KeyValuePair<int, int>>();

        #endregion

        #region Stato

        /// <summary>
        /// Vero durante la chiusura del programma.
        /// </summary>
        public bool IsDisposing { get; set; }

        public bool HasValidLicense { get; set; }

        public DateTime LicenseExpireDate { get; set; } = DateTime.MinValue;

        public EnumExpireCheckResult ExpireCheckResult { get; set; }

        /// <summary>
        /// Esito della richiesta password della centralina.
        /// </summary>
        public bool passwordOK { get; set; }

        /// <summary>
        /// Tentativi di password rimasti.
        /// </summary>
        public int passwordTry { get; set; } = 3;

        /// <summary>
        /// UID della centralina collegata; mai null.
        /// </summary>
        public byte[] MCUID { get; set; } = new byte[0];

        /// <summary>
        /// Risposta di riferimento a CMD_READ_VERS.
        /// </summary>
        public byte[] MCUFWVers { get; set; } = new byte[0];

        /// <summary>
        /// Identificativo della macchina, 32 caratteri esadecimali.
        /// </summary>
        public string UID_PC { get; set; }

        public string Country { get; set; }

        public bool IsPCFentalia { get; set; }

        public bool FastComunication { get; set; }

        #endregion

        #region Eventi

        /// <summary>
        /// Sollevato dal motore di comunicazione su un errore di comunicazione.
        /// </summary>
        public event EventHandler<enumErrorComEvent> OnComunicatioError;

        #endregion

        #region Metodi

        private Dictionary<string, string> traduzioni = new Dictionary<string, string>();
        private Dictionary<string, string> traduzioniInglese = new Dictionary<string, string>();

        /// <summary>
        /// Testo tradotto del codice nel dizionario in uso; se manca, il testo inglese; se manca
        /// anche quello, il codice stesso. Mai null.
        /// </summary>
        public string GetTranslation(string code)
        {
            if (code == null)
            {
                return string.Empty;
            }
            if (traduzioni.TryGetValue(code, out string text) || traduzioniInglese.TryGetValue(code, out text))
            {
                return text ?? code;
            }
            return code;
        }

        /// <summary>
        /// MessageParameter del parametro con questo nome (il primo della lista), o null.
        /// </summary>
        public MessageParameter GetMessageParameter(string parameterName)
        {
            return MessageParameterList.FirstOrDefault(x => x.Parameter?.Name == parameterName);
        }

        /// <summary>
        /// Scrive un errore nel log; non solleva eccezioni.
        /// </summary>
        public void WriteErr(string message)
        {
            try
            {
                DebugHelp.AppendTextDebug("ERR " + message);
            }
            catch
            {
            }
        }

        /// <summary>
        /// (Ri)carica i dati che dipendono da firmware e mascheratura in uso: oggetti nuovi letti
        /// dai dati, per il firmware in uso (senza, il piu' recente). Lo stato dell'applicazione
        /// resta com'e'.
        /// </summary>
        public void Init()
        {
            DataExport data = Rep.ReadExport();
            string codFirmware = ViewModelOneInstance?.FirmManager?.FirmwareInUse?.CodFirmware;
            Firmware fw = data.Firmwares.FirstOrDefault(x => x.CodFirmware == codFirmware)
                ?? data.Firmwares.OrderByDescending(x => x.Date).FirstOrDefault();
            List<Message> messages = fw == null
                ? new List<Message>()
                : fw.FirmwaresMessages.Select(x => x.Message).Where(x => x != null).ToList();
            messages.ForEach(x => x.LastRead = new byte[128]);

            CommandList = data.Commands.ToList();
            MessageList = messages;
            MessageParameterList = messages.SelectMany(x => x.MessageParameters).ToList();
            ParameterList = MessageParameterList.Select(x => x.Parameter).Where(x => x != null).Distinct().ToList();
            // Le mappe partono dai dati predefiniti; il motore le rilegge dalla centralina.
            Maps = data.Maps.ToList();
            Maps.ForEach(x => x.Init());
            Comps = data.CompInfoBases.ToList();
            PidSupportedList = new List<string>();
        }

        /// <summary>
        /// Dà un Parametro nuovo a ogni proprieta' Parametro di ViewModelOne (filter vuoto = tutte,
        /// altrimenti quelle che iniziano con filter): ognuno si lega al MessageParameter del suo
        /// nome nelle liste caricate da Init. Poi avvia InitEx. Crea ViewModelOne se manca.
        /// </summary>
        public void InizializzaParametri(string filter)
        {
            if (ViewModelOneInstance == null)
            {
                ViewModelOneInstance = new ViewModelOne();
            }
            foreach (PropertyInfo pi in typeof(ViewModelOne).GetProperties().Where(x => IsParametro(x) && x.CanWrite))
            {
                if (string.IsNullOrEmpty(filter) || pi.Name.StartsWith(filter))
                {
                    pi.SetValue(ViewModelOneInstance, new Parametro(pi.Name));
                }
            }
            ViewModelOneInstance.InitEx();
            // Bound views take the new objects.
            ViewModelOneInstance.OnPropertyChanged(string.Empty);
        }

        private static bool IsParametro(PropertyInfo pi)
        {
            try
            {
                return pi.PropertyType == typeof(Parametro);
            }
            catch (FileNotFoundException)
            {
                // Un tipo che non si carica (WPF fuori da Windows) non e' Parametro.
                return false;
            }
        }

        /// <summary>
        /// Svuota le liste che dipendono dalla centralina, la coda Plist e l'identita' della
        /// centralina, che il motore rileva di nuovo. Distribuzione, dizionario e impostazioni
        /// restano.
        /// </summary>
        public void ClearLists()
        {
            Plist.Clear();
            CommandList = new List<Command>();
            MessageList = new List<Message>();
            MessageParameterList = new List<MessageParameter>();
            ParameterList = new List<Parameter>();
            Maps = new List<Map>();
            Comps = new List<CompInfoBase>();
            PidSupportedList = new List<string>();
            MCUFWVers = new byte[0];
            MCUID = new byte[0];
        }

        /// <summary>
        /// Passa al dizionario indicato (LANGUAGE=#=cod) e ricorda la scelta nelle impostazioni.
        /// </summary>
        public void LoadTranslations(string codDictionar)
        {
            CaricaTraduzioni(codDictionar);
            UserProfileSettingsInUse.CodDictionar = DictionarInUse?.CodDictionar;
            UserProfileSettingsInUse.Save();
        }

        private void CaricaTraduzioni(string codDictionar)
        {
            List<Translation> all = Rep.Data.Translations;
            DictionarInUse = DictionarList.FirstOrDefault(x => x.CodDictionar == codDictionar)
                ?? DictionarList.FirstOrDefault(x => x.CodDictionar == AdministratorEnum.Dictionar);
            string cod = DictionarInUse?.CodDictionar;
            TranslationList = all.Where(x => x.CodDictionar == cod).ToList();
            traduzioniInglese = Indice(all.Where(x => x.CodDictionar == AdministratorEnum.Dictionar));
            traduzioni = Indice(TranslationList);
        }

        private static Dictionary<string, string> Indice(IEnumerable<Translation> rows)
        {
            Dictionary<string, string> d = new Dictionary<string, string>();
            foreach (Translation t in rows)
            {
                d[t.CodTranslation] = t.Text;
            }
            return d;
        }

        /// <summary>
        /// Verifica la password d'accesso della centralina (ERR250 alla connessione): vera se la
        /// centralina l'accetta (ComunicationBase.VerificaPassword, CMD_PSW_ACCESS).
        /// </summary>
        public bool PasswordECUVerifyAccess(string password)
        {
            return MotoreComunicazione != null && MotoreComunicazione.VerificaPassword(password) == EnumErrCom.OK;
        }

        /// <summary>
        /// Memorizza la risposta di versione (il frame intero; si tengono i dati tra ESITO e XOR,
        /// come li tiene il motore) come riferimento della centralina collegata, con l'UID letto
        /// finora (MCU_UID_00..), che CheckSameECU confronta con le letture seguenti.
        /// </summary>
        public void StoreMessagge(byte[] msg)
        {
            MCUFWVers = msg == null ? new byte[0] : msg.Skip(ConstComm.POS_DATARECEIVE).Take(msg.Length - ConstComm.POS_DATARECEIVE - 1).ToArray();
            List<byte> uid = new List<byte>();
            Parametro p;
            while ((p = ViewModelOneInstance?.GetParametroByName("MCU_UID_" + uid.Count.ToString("00"))) != null && p.Exist)
            {
                uid.Add(Convert.ToByte(p.Value));
            }
            MCUID = uid.ToArray();
        }

        /// <summary>
        /// PID supportati dal veicolo, dalle maschere VAL_PID_00, _20 .. _E0: il bit piu' alto di
        /// ogni maschera e' il PID base+1.
        /// </summary>
        public void PopulatePidSupportedList()
        {
            List<string> list = new List<string>();
            for (int pidBase = 0; pidBase < 0x100; pidBase += 0x20)
            {
                Parametro p = ViewModelOneInstance?.GetParametroByName("VAL_PID_" + pidBase.ToString("X2"));
                if (p == null || !p.Exist)
                {
                    continue;
                }
                uint mask = unchecked((uint)Convert.ToInt64(p.Value));
                for (int bit = 0; bit < 32; bit++)
                {
                    if ((mask & (0x80000000u >> bit)) != 0)
                    {
                        list.Add((pidBase + 1 + bit).ToString("X2"));
                    }
                }
            }
            PidSupportedList = list;
        }

        /// <summary>
        /// I PID supportati sono monitorati; gli altri restano fuori e non si possono scegliere.
        /// </summary>
        public void UpdatePidParameterListMonitored()
        {
            foreach (PidParameter pp in PidParameterList)
            {
                pp.IsSelected = PidSupportedList.Contains(pp.PID);
                pp.FixedSelection = !pp.IsSelected;
            }
        }

        /// <summary>
        /// PID scelti nella centralina, dai byte OBDT_PIDxx_A..D (una maschera di 32 PID ogni 0x20,
        /// bit piu' alto del byte A = PID xx+1): segna IsSelected in PidParameterList.
        /// </summary>
        public void GetECUSelectedPID()
        {
            List<string> selected = new List<string>();
            for (int pidBase = 0; pidBase < 0x100; pidBase += 0x20)
            {
                for (int b = 0; b < 4; b++)
                {
                    Parametro p = ViewModelOneInstance?.GetParametroByName("OBDT_PID" + pidBase.ToString("X2") + "_" + (char)('A' + b));
                    if (p == null || !p.Exist)
                    {
                        continue;
                    }
                    int value = SELTEFENConvert.ToInt32(p.Value);
                    for (int bit = 0; bit < 8; bit++)
                    {
                        if ((value & (0x80 >> bit)) != 0)
                        {
                            selected.Add((pidBase + 1 + b * 8 + bit).ToString("X2"));
                        }
                    }
                }
            }
            foreach (PidParameter pp in PidParameterList)
            {
                pp.IsSelected = selected.Contains(pp.PID);
            }
        }

        private readonly Dictionary<string, KeyValuePair<double, double>> dimensioniPannelli = new Dictionary<string, KeyValuePair<double, double>>();

        /// <summary>
        /// Aggiorna il pannello indicato (-1, -1 = nessuna dimensione); vero se aggiornato:
        /// quando e' forzato, nuovo o di dimensioni diverse dall'ultima volta. La chiamata con
        /// -1, -1 fa si' che la successiva con le dimensioni vere aggiorni.
        /// </summary>
        public bool PanelToRefresh(string panelName, double height, double width, bool forced)
        {
            lock (dimensioniPannelli)
            {
                KeyValuePair<double, double> size = new KeyValuePair<double, double>(height, width);
                bool refresh = forced || !dimensioniPannelli.TryGetValue(panelName, out KeyValuePair<double, double> last) || !last.Equals(size);
                dimensioniPannelli[panelName] = size;
                return refresh;
            }
        }

        /// <summary>
        /// Chiusura del programma: IsDisposing, fermo del motore di comunicazione, salvataggio
        /// delle impostazioni utente.
        /// </summary>
        public void Dispose()
        {
            IsDisposing = true;
            if (MotoreComunicazione != null)
            {
                MotoreComunicazione.ComunicationStop(true);
                MotoreComunicazione.Dispose();
                MotoreComunicazione = null;
            }
            UserProfileSettingsInUse.Save();
        }

        /// <summary>
        /// Solleva OnComunicatioError; usato dal motore di comunicazione.
        /// </summary>
        public void DoComunicatioError(EnumErrCom err)
        {
            OnComunicatioError?.Invoke(this, new enumErrorComEvent() { enumErrCom = err });
        }

        #endregion
    }
}
