using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace Seltefen.Priv
{
    /// <summary>
    /// Impostazioni dell'utente, salvate con Save() nel file delle impostazioni
    /// (SELTEFENFileExtension.UserSettingsExt). Le impostazioni intere valgono come gli Enum*
    /// corrispondenti (2 = attivo dove c'e' Disable/Enable).
    /// </summary>
    public class UserProfileSettings
    {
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

        public List<Color> GiottoSwitchColorSWList { get; set; } = new List<Color>();

        public void Save()
        {
            throw new NotImplementedException();
        }
    }
}
