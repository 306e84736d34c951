using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Media;
using System.Xml.Serialization;

namespace Seltefen.Priv
{
    /// <summary>
    /// Impostazioni dell'utente, salvate con Save() nel file delle impostazioni
    /// (SELTEFENFileExtension.UserSettingsExt). Le impostazioni intere valgono come gli Enum*
    /// corrispondenti (2 = attivo dove c'e' Disable/Enable).
    /// </summary>
    public class UserProfileSettings
    {
        private static readonly XmlSerializer serializer = new XmlSerializer(typeof(UserProfileSettings));

        /// <summary>
        /// File da cui sono state lette e in cui Save() le scrive.
        /// </summary>
        [XmlIgnore]
        public string FileName { get; private set; }

        /// <summary>
        /// Ultima porta usata; "BT" indica Bluetooth.
        /// </summary>
        public string LastComPort { get; set; }

        public DateTime? LastOnlineDate { get; set; }

        public string LastVerNotifiedExpire { get; set; }

        public DateTime UpdLastCheck { get; set; }

        public int FeedbackSWUpdate { get; set; }
        public int CheckDailyUpdate { get; set; }
        public int SendCrashReport { get; set; }
        public int SoundSwitchEnabled { get; set; }
        public int SettingsSWStartOffline { get; set; }
        public int OBDSFuelTrim1Necessary { get; set; }

        public int SettingsSwitchType { get; set; }
        public int SwitchTypeUI { get; set; }
        public int BluetoothUsage { get; set; }
        public int StartingWindowState { get; set; }
        public int SettingsSWTheme { get; set; }

        /// <summary>
        /// Dizionario scelto (LANGUAGE=#=cod); null = inglese.
        /// </summary>
        public string CodDictionar { get; set; }

        /// <summary>
        /// Indirizzo che Shared.PING e il controllo degli aggiornamenti interrogano per sapere se si
        /// e' in rete: questa macchina. Non e' salvato nel file.
        /// </summary>
        [XmlIgnore]
        public string PingAddress { get; set; } = "127.0.0.1";

        /// <summary>
        /// Server dell'ora (porta 13) letto da Shared.GetOnlineDate. Non e' salvato nel file.
        /// </summary>
        [XmlIgnore]
        public string TimeServerAddress { get; set; } = "time.nist.gov";

        /// <summary>
        /// Server degli aggiornamenti (EnumUpdateServerType.Nextcloud) da cui Nextcloud scarica la
        /// lista delle versioni e il setup. Non e' salvato nel file.
        /// </summary>
        [XmlIgnore]
        public string UpdateServerAddress { get; set; } = "http://127.0.0.1:8080/";

        /// <summary>
        /// Colori dei led del commutatore (BEN, DIAG, RIS, 1/4, 2/4, 3/4, 4/4, BACK) come #AARRGGBB;
        /// e' la forma salvata di GiottoSwitchColorSWList. Null = colori di partenza.
        /// </summary>
        public List<string> GiottoSwitchColorSW { get; set; }

        private static readonly string[] coloriPartenza =
        {
            "#FFFF0000", "#FFFFA500", "#FFFFFF00", "#FF00FF00", "#FF00FF00", "#FF00FF00", "#FF00FF00", "#FFFFFFFF"
        };

        private List<Color> giottoSwitchColorSWList;
        private bool coloriInUso;

        /// <summary>
        /// Colori dei led del commutatore; creati da GiottoSwitchColorSW al primo uso.
        /// </summary>
        [XmlIgnore]
        public List<Color> GiottoSwitchColorSWList
        {
            get
            {
                if (giottoSwitchColorSWList == null)
                {
                    giottoSwitchColorSWList = (GiottoSwitchColorSW ?? coloriPartenza.ToList()).Select(x => (Color)ColorConverter.ConvertFromString(x)).ToList();
                    coloriInUso = true;
                }
                return giottoSwitchColorSWList;
            }
            set
            {
                giottoSwitchColorSWList = value;
                coloriInUso = value != null;
            }
        }

        /// <summary>
        /// Legge le impostazioni dal file; se manca o non si legge, quelle di partenza.
        /// </summary>
        public static UserProfileSettings Load(string fileName)
        {
            UserProfileSettings ups = null;
            try
            {
                if (File.Exists(fileName))
                {
                    using (FileStream fs = File.OpenRead(fileName))
                    {
                        ups = (UserProfileSettings)serializer.Deserialize(fs);
                    }
                }
            }
            catch (Exception ex)
            {
                // Un file illeggibile lascia le impostazioni di partenza.
                DebugHelp.AppendTextDebug("Lettura impostazioni utente fallita: " + ex.Message);
            }
            ups = ups ?? new UserProfileSettings();
            ups.FileName = fileName;
            return ups;
        }

        public void Save()
        {
            if (coloriInUso)
            {
                SalvaColori();
            }
            using (FileStream fs = File.Create(FileName))
            {
                serializer.Serialize(fs, this);
            }
        }

        private void SalvaColori()
        {
            GiottoSwitchColorSW = giottoSwitchColorSWList.Select(x => x.ToString()).ToList();
        }
    }
}
