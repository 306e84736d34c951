/*
 * Derives every working path of the program from a single work folder and makes sure the seven
 * subfolders exist, so later code can write into them without checking first. All paths are
 * computed once in the constructor and exposed through properties with private setters, so they do
 * not change after construction. Only folders are created here; the files named by the file
 * properties are left for other code to create or read.
 */
using System.IO;

namespace Seltefen.Priv
{
    /// <summary>
    /// Cartelle e file di lavoro del programma (percorsi completi).
    /// </summary>
    public class Folders
    {
        /// <summary>
        /// Costruisce i percorsi sotto la cartella di lavoro indicata e crea le cartelle che
        /// mancano.
        /// </summary>
        public Folders(string workFolder)
        {
            // Each folder sits directly under workFolder: with workFolder C:\Work, FolderTune is
            // C:\Work\Tune. A null workFolder makes Path.Combine throw before any folder is
            // created.
            FolderRuntime = Path.Combine(workFolder, "Runtime");
            FolderCache = Path.Combine(workFolder, "Cache");
            FolderConfiguration = Path.Combine(workFolder, "Configuration");
            FolderConfigurationGiotto = Path.Combine(workFolder, "ConfigurationGiotto");
            FolderTune = Path.Combine(workFolder, "Tune");
            FolderLogger = Path.Combine(workFolder, "Logger");
            FolderDownload = Path.Combine(workFolder, "Download");

            // File paths are built from the folder properties just assigned, so these lines must
            // stay after the folder assignments; with workFolder C:\Work, FileTuneSave becomes
            // C:\Work\Tune\TuneSave followed by the configuration extension.
            FileTuneLog = Path.Combine(FolderTune, "TuneLog.txt");
            FileTuneSave = Path.Combine(FolderTune, "TuneSave" + SELTEFENFileExtension.ConfigurationExt);
            FileSecurityCheck = Path.Combine(FolderRuntime, "SecurityCheck.dat");
            FileLog = Path.Combine(FolderRuntime, "rxtx.txt");
            LineToMapSavingFile = Path.Combine(FolderRuntime, "LineToMap" + SELTEFENFileExtension.ConfigurationExt);
            MapToLineSavingFile = Path.Combine(FolderRuntime, "MapToLine" + SELTEFENFileExtension.ConfigurationExt);
            FileUpdateFWSave = Path.Combine(FolderRuntime, "UpdateFW" + SELTEFENFileExtension.ConfigurationExt);
            TempCfgFile = Path.Combine(FolderRuntime, "Temp" + SELTEFENFileExtension.ConfigurationExt);
            LoggerSettingsFile = Path.Combine(FolderLogger, "LoggerSettings" + SELTEFENFileExtension.LoggerSettingsExt);
            FileEnableExternalDictionary = Path.Combine(FolderRuntime, "ExternalDictionary.dat");
            LoggerFileTemp = Path.Combine(FolderRuntime, "Logger.xml");
            // The user settings file is the only path placed directly in workFolder rather than in
            // one of the subfolders.
            UserSettingsFile = Path.Combine(workFolder, "UserSettings" + SELTEFENFileExtension.UserSettingsExt);

            // Directory.CreateDirectory also creates missing parent folders and does nothing for a
            // folder that already exists, so building Folders again over the same work folder does
            // not fail.
            foreach (string f in new[] { FolderRuntime, FolderCache, FolderConfiguration, FolderConfigurationGiotto, FolderTune, FolderLogger, FolderDownload })
            {
                Directory.CreateDirectory(f);
            }
        }

        public string FolderRuntime { get; private set; }
        public string FolderCache { get; private set; }
        public string FolderConfiguration { get; private set; }
        public string FolderConfigurationGiotto { get; private set; }
        public string FolderTune { get; private set; }
        public string FolderLogger { get; private set; }
        public string FolderDownload { get; private set; }

        public string FileTuneLog { get; private set; }
        public string FileTuneSave { get; private set; }
        public string FileSecurityCheck { get; private set; }
        /// <summary>
        /// Log dei frame (rxtx.txt).
        /// </summary>
        public string FileLog { get; private set; }
        public string LineToMapSavingFile { get; private set; }
        public string MapToLineSavingFile { get; private set; }
        public string FileUpdateFWSave { get; private set; }
        public string TempCfgFile { get; private set; }
        public string LoggerSettingsFile { get; private set; }
        public string FileEnableExternalDictionary { get; private set; }
        public string LoggerFileTemp { get; private set; }
        /// <summary>
        /// Impostazioni dell'utente (.aus).
        /// </summary>
        public string UserSettingsFile { get; private set; }
    }
}
