using System;
using System.Collections.Generic;
using Seltefen.Models;

namespace Seltefen.Priv
{
    /// <summary>
    /// Punto d'accesso unico del programma (Dispaccio.Instance): dati della distribuzione e della
    /// centralina in uso, traduzioni, motore di comunicazione, coda di scrittura dei parametri,
    /// impostazioni utente, cartelle di lavoro e stato di licenza. E' creato al primo accesso,
    /// anche da un thread in background.
    /// </summary>
    public class Dispaccio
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

        private Dispaccio()
        {
        }

        #region Oggetti principali

        public ViewModelOne ViewModelOneInstance { get; set; }

        /// <summary>
        /// Agganci all'interfaccia; l'applicazione vi mette la propria classe derivata all'avvio.
        /// </summary>
        public CommonUse CommonUseIntance { get; set; }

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

        /// <summary>
        /// Testo tradotto del codice nel dizionario in uso; mai null.
        /// </summary>
        public string GetTranslation(string code)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// MessageParameter del parametro con questo nome, o null.
        /// </summary>
        public MessageParameter GetMessageParameter(string parameterName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Scrive un errore nel log; non solleva eccezioni.
        /// </summary>
        public void WriteErr(string message)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// (Ri)carica i dati che dipendono da firmware e mascheratura in uso.
        /// </summary>
        public void Init()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Crea i Parametro di ViewModelOne, li lega ai MessageParameter e avvia InitEx;
        /// filter vuoto = tutti.
        /// </summary>
        public void InizializzaParametri(string filter)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Svuota le liste che dipendono dalla centralina e la coda Plist.
        /// </summary>
        public void ClearLists()
        {
            throw new NotImplementedException();
        }

        public void LoadTranslations(string codDictionar)
        {
            throw new NotImplementedException();
        }

        public bool PasswordECUVerifyAccess(string password)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Memorizza la risposta di versione come riferimento della centralina collegata.
        /// </summary>
        public void StoreMessagge(byte[] msg)
        {
            throw new NotImplementedException();
        }

        public void PopulatePidSupportedList()
        {
            throw new NotImplementedException();
        }

        public void UpdatePidParameterListMonitored()
        {
            throw new NotImplementedException();
        }

        public void GetECUSelectedPID()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Aggiorna il pannello indicato (-1, -1 = nessuna dimensione); vero se aggiornato.
        /// </summary>
        public bool PanelToRefresh(string panelName, double height, double width, bool forced)
        {
            throw new NotImplementedException();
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
