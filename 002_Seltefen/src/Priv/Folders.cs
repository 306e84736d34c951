using System;

namespace Seltefen.Priv
{
    /// <summary>
    /// Cartelle e file di lavoro del programma (percorsi completi).
    /// </summary>
    public class Folders
    {
        /// <summary>
        /// Costruisce i percorsi sotto la cartella di lavoro indicata.
        /// </summary>
        public Folders(string workFolder)
        {
            throw new NotImplementedException();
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
    }
}
