/*
 * Checks for and installs newer builds of the application, decides whether the running copy has
 * expired, sends report mail and loads registry secrets into process environment variables.
 * CheckUpdateSW downloads a release-list INI and compares its latest version with the running one.
 * It then asks the user, downloads and hash-checks the setup executable and runs it, reporting
 * each stage through CheckUpdateSWFeedback, which drives an alert box and Sentry events.
 * CheckExpire pings first, then compares either a daytime-server date from GetOnlineDate or the
 * stored LastOnlineDate against Execution.Scadenza, recording the route taken in
 * ExpireCheckResult. FromRegistryToEnv verifies and decrypts registry values into environment
 * variables, and SendEmail reads its SMTP password from one of them, so FromRegistryToEnv has to
 * run earlier for that password to be set.
 */
using Semver;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using Seltefen.Priv;
using System.Runtime.CompilerServices;

namespace Seltefen.Common
{
    public partial class Shared
    {
        #region Update

        /// <summary>
        /// Scarica l'exe, ne calcola l'hash, verifica e procede con l'installazione
        /// </summary>
        public void CheckUpdateSW(bool bypassDailyLimit = false)
        {
            // WebIsUp becomes true only when the ping to PingAddress returns Success;
            // requestConfirmUpdate is set by the version switch below and gates everything after
            // it.
            bool WebIsUp = false;
            bool requestConfirmUpdate = false;
            // serverType only labels feedback, log lines and Sentry tags; both downloads in this
            // method go through Dispaccio.Instance.Nextcloud.
            EnumUpdateServerType serverType = EnumUpdateServerType.Nextcloud;

            SemVersion? localVersion;
            SemVersion? onlineVersion;
            
            // The release-list INI and the setup executable are both written under this folder,
            // and IsPathInsideFolder later checks the setup path against it.
            string downloadPath = Dispaccio.Instance.Folders.FolderDownload;

            // Se la chiamata non è da bottone ha delle limitazioni
            if (!bypassDailyLimit)
            {
                // For automatic calls the check stops silently when the profile setting is
                // anything but Enable, or when a check already completed today; bypassDailyLimit
                // true skips both gates.
                if (Dispaccio.Instance.UserProfileSettingsInUse.CheckDailyUpdate != (int)EnumCheckDailyUpdate.Enable)
                {
                    return;
                }

                // UpdLastCheck holds a date only and is set just after the release list downloads,
                // so a failed download leaves it unchanged and a later automatic call on the same
                // day tries again.
                if (Dispaccio.Instance.UserProfileSettingsInUse.UpdLastCheck >= DateTime.Now.Date)
                {
                    return;
                }
            }

            // controllo se il link al ReleaseList è valorizzato e se è un url DRIVE
            if (Dispaccio.Instance.DistributionInUse.URLReleaseList == null || !Dispaccio.Instance.DistributionInUse.URLReleaseList.StartsWith("https://drive.google.com/file/d/"))
            {
                // URLReleaseList must start with the Drive file-share prefix; null or any other
                // form aborts before the network is touched, although the list itself is then
                // fetched by file name.
                Dispaccio.Instance.WriteErr("Il link al file ReleaseList: (" + Dispaccio.Instance.DistributionInUse.URLReleaseList + ") non esiste o non è conforme ad un link share di Google Drive");
                return;
            }

            // With default arguments this shows the progress message when feedback is enabled (not
            // an error, non-empty code), or closes the alert otherwise.
            CheckUpdateSWFeedback();

            // Controllo se la rete risponde con un ping
            string hostname = Dns.GetHostName();

            Ping pingSender = new Ping();
            PingOptions options = new PingOptions();
            int timeout = 1000;
            string host = Dispaccio.Instance.UserProfileSettingsInUse.PingAddress;
            byte[] buffer = new byte[32];

            try
            {
                // One echo with 32 zero bytes and a 1000 ms timeout; any exception, such as an
                // unresolvable host, counts as offline.
                WebIsUp = (pingSender.Send(host, timeout, buffer, options).Status == IPStatus.Success);
            }
            catch
            {
                try
                {
                    pingSender.Dispose();
                }
                catch { }

                WebIsUp = false;
            }
            finally
            {
                pingSender.Dispose();
            }

            if (!WebIsUp)
            {
                // Being offline ends the attempt with an error feedback before UpdLastCheck is
                // touched.
                CheckUpdateSWFeedback(true, "0x80246005", serverType);
                return;
            }

            // Check batteria
            if (!Dispaccio.Instance.CommonUseIntance.CheckBatteryForUpdate())
            {
                // A false result from CheckBatteryForUpdate vetoes the update; no feedback is
                // given from this method.
                return;
            }

            // Inizializzo file ini release list e release list file: 
            string ReleaseList_Name = Dispaccio.Instance.DistributionInUse.CodDistribution + "_ReleaseList_SW0.ini";
            // The list name embeds CodDistribution, so each distribution reads its own list; for
            // example code X1 fetches X1_ReleaseList_SW0.ini.
            string ReleaseList_IniPath = Path.Combine(downloadPath, ReleaseList_Name);

            // The list is fetched with 4000 and false as the last two arguments, unlike the setup
            // download, which passes 100000 and the feedback setting.
            if (!Dispaccio.Instance.Nextcloud.DownloadFile(ReleaseList_Name, ReleaseList_IniPath, 4000, false))
            {
                CheckUpdateSWFeedback(true, "0x80244019", serverType);
                Dispaccio.Instance.WriteErr($"Non sono riuscito a scaricare il file {ReleaseList_Name} da {serverType}");
                return;
            }

            // Marking the day as checked here, after a successful download but before parsing,
            // means a malformed list still blocks further automatic checks until the next day.
            Dispaccio.Instance.UserProfileSettingsInUse.UpdLastCheck = DateTime.Now.Date;

            // Variabili di release info 
            string onlineReleaseSetupUrl = string.Empty;
            string onlineReleaseHash = string.Empty;
            string onlineReleaseName = string.Empty;
            DateTime onlineReleaseDateTime = DateTime.MinValue;

            // Versione locale da memoria
            if (!SemVersion.TryParse(Dispaccio.Instance.VersionSW.SemVer, SemVersionStyles.Strict, out localVersion) || localVersion == null)
            {
                // Strict parsing rejects forms such as "1.2" or a leading "v"; if the running
                // version cannot be parsed, the update stops with an error feedback.
                CheckUpdateSWFeedback(true, "0x80243001", serverType);
                Dispaccio.Instance.WriteErr("Non sono riuscito ad ottenere la versione locale da Dispaccio.Instance.VersionSW.SemVer");
                return;
            }

            // commitDateExe: data del commit eseguibile in uso da memoria
            DateTime commitDateExe = Convert.ToDateTime(Dispaccio.Instance.VersionSW.CommitDate);
            // Names the INI section that holds the data for the online release; it is filled once
            // the latest version is known.
            string releaseSectionInReleaseList = string.Empty;
            bool isObsolete = false;

            // The INI layout read here is: [latest] version gives the newest version; a section
            // named after that version gives urlDrive, sha256, fileName and date; a section named
            // after the local Major.Minor.Patch may carry isObsolete.
            using (IniFile ReleaseListIni = new IniFile(ReleaseList_IniPath))
            {
                if (!SemVersion.TryParse(ReleaseListIni.Read("version", "latest"), SemVersionStyles.Strict, out onlineVersion) || onlineVersion == null)
                {
                    CheckUpdateSWFeedback(true, "0x8024E004", serverType);
                    Dispaccio.Instance.WriteErr("Non sono riuscito ad ottenere la versione online da ReleaseListIni.Read(\"version\", \"latest\")");
                    return;
                }
                // For example latest=2.5.0 makes the following reads use section [2.5.0].
                releaseSectionInReleaseList = onlineVersion.ToString();

                onlineReleaseSetupUrl = ReleaseListIni.Read("urlDrive", releaseSectionInReleaseList);
                onlineReleaseHash = ReleaseListIni.Read("sha256", releaseSectionInReleaseList);
                onlineReleaseName = ReleaseListIni.Read("fileName", releaseSectionInReleaseList); ;

                try          
                {
                    // A missing or unreadable date falls back to DateTime.MinValue, which keeps
                    // the equal-version case below from ever offering an update.
                    onlineReleaseDateTime = Convert.ToDateTime(ReleaseListIni.Read("date", releaseSectionInReleaseList));
                }
                catch
                {
                    onlineReleaseDateTime = DateTime.MinValue;
                }

                // Prerelease and build parts are dropped, so a running 2.4.1-rc.1 looks up section
                // [2.4.1]; only the exact value "1" marks the running version obsolete.
                string obsoleteMajMinPat = $"{localVersion.Major}.{localVersion.Minor}.{localVersion.Patch}";
                if (ReleaseListIni.Read("isObsolete", obsoleteMajMinPat) == "1")
                {
                    isObsolete = true;
                }
            }

            // Release List for use as attachment later on
            byte[] ReleaseListBytes = File.ReadAllBytes(ReleaseList_IniPath);

            // Remove release list INI
            File.Delete(ReleaseList_IniPath);

            // Sort-order comparison ranks a prerelease below its release, so online 2.5.0 against
            // local 2.5.0-rc.1 returns 1 and offers the update.
            int compareSortOrderTo = onlineVersion.CompareSortOrderTo(localVersion);

            switch (compareSortOrderTo)
            {
                case 0: // The values are equivalent
                    // Same version: a release date later than the running build's commit date
                    // means a newer package of that version, so it is offered; otherwise an error
                    // feedback with its own code is shown and nothing is installed.
                    if (commitDateExe < onlineReleaseDateTime)
                    {
                        requestConfirmUpdate = true;
                    }
                    else
                    {
                        CheckUpdateSWFeedback(true, "0x80240003", serverType);
                        requestConfirmUpdate = false;
                    }
                    break;

                case -1: // Left is less whatever revision is
                    CheckUpdateSWFeedback(true, "0x80248006", serverType);
                    // An older online version is reported and logged but never installed, so a
                    // list that points back to an earlier build does not downgrade the program.
                    Dispaccio.Instance.WriteErr($"La versione online ({onlineVersion}) risulta più vecchia di quella locale ({localVersion}), aggiornare Drive o mettere a posto questa Build");
                    requestConfirmUpdate = false;
                    break;

                case 1: // Left is greater whatever revision is
                    // For example online 2.5.0 against local 2.4.9 returns 1, and the update is
                    // offered whatever the dates say.
                    requestConfirmUpdate = true;                 
                    break;

                default:
                    CheckUpdateSWFeedback(true, "0x80248FFF", serverType);
                    Dispaccio.Instance.WriteErr($"La comparazione delle versioni online ({onlineVersion}) e locale ({localVersion}) ha tornato un risultato inaspettato vedi classe Version");
                    requestConfirmUpdate = false;
                    break;
            }

            // USCITA se non serve nuovo sw
            if (!requestConfirmUpdate)
            {
                return;
            }

            // A null code closes the progress alert before the confirmation dialog opens.
            CheckUpdateSWFeedback(false, null, serverType);

            // The header text is chosen by isObsolete, the dialog shows the local version with its
            // commit date and the online version with its release date as yyyy-MM-dd, and the
            // returned bool is the user's answer.
            bool isToUpdate = Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(
              Dispaccio.Instance.GetTranslation(isObsolete ? "txt_708" : "txt_575") + Environment.NewLine
                + Dispaccio.Instance.GetTranslation("txt_081") + " " + localVersion.ToString() + " - " + commitDateExe.ToString("yyyy-MM-dd") + Environment.NewLine
                + Dispaccio.Instance.GetTranslation("txt_082") + " " + onlineVersion.ToString() + " - " + onlineReleaseDateTime.ToString("yyyy-MM-dd") + Environment.NewLine
                + Dispaccio.Instance.GetTranslation("txt_608"),
                1);

            // Every answer, yes or no, is sent to Sentry with both versions, the mandatory flag
            // and the raw INI bytes read before the file was deleted.
            Sentry.SentrySdk.CaptureMessage("Software update confirmation", scope =>
            {
                scope.SetTag("log.type", "update.confirm");
                scope.SetTag("update.confirm.oldversion", localVersion.ToString());
                scope.SetTag("update.confirm.newversion", onlineVersion.ToString());
                scope.SetTag("update.confirm.userchoice", isToUpdate ? "yes" : "no");
                scope.SetTag("update.servertype", serverType.ToString());
                scope.SetTag("update.mandatory", isObsolete ? "1" : "0");
                scope.AddAttachment(ReleaseListBytes, ReleaseList_Name);
            });

            // Nullifying ReleaseList bytes
            // in an attempt to free memory
            ReleaseListBytes = null;

            if (!isToUpdate)
            {
                // Declining a release that marks the running version obsolete does not let the
                // program continue: an alert is shown, then CloseSoftware is called.
                if (isObsolete)
                {
                    // Conferma utente necessaria, altrimenti esce in automatico dopo timeout
                    Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_520"), true);
                    Dispaccio.Instance.CommonUseIntance.CloseSoftware();
                }

                // USCITA su richiesta no
                return;
            }

            // A non-error call with a non-empty code keeps the progress message up while the setup
            // is located and fetched.
            CheckUpdateSWFeedback(false, "0x8024400F", serverType);

            // fileName comes from the downloaded list, so a value such as "..\setup.exe" or an
            // absolute path would resolve outside downloadPath; the next check stops such names.
            string localReleaseName = Path.Combine(downloadPath, onlineReleaseName);

            if (!IsPathInsideFolder(downloadPath, localReleaseName))
            {
                CheckUpdateSWFeedback(false, "0x8024400F", serverType);
                CheckUpdateSWFeedback(true, "0x80246007", serverType);
                Dispaccio.Instance.WriteErr($"Il nome file {onlineReleaseName} indicato in {ReleaseList_Name} non è all'interno della cartella di download");
                return;
            }

            // A file already present under this name is reused without downloading, but it still
            // goes through the hash check and is deleted if it does not match.
            if (!File.Exists(localReleaseName))
            {
                CheckUpdateSWFeedback(false, null, serverType);

                // The progress display inside the download is enabled only when FeedbackSWUpdate
                // is Enable.
                if (!Dispaccio.Instance.Nextcloud.DownloadFile(onlineReleaseName, localReleaseName, 100000, (Dispaccio.Instance.UserProfileSettingsInUse.FeedbackSWUpdate == (int)EnumFeedbackSWUpdate.Enable)))
                {
                    CheckUpdateSWFeedback(false, "0x8024400F", serverType);
                    CheckUpdateSWFeedback(true, "0x80246007", serverType);
                    Dispaccio.Instance.WriteErr($"Non sono riuscito a scaricare il file {onlineReleaseName} da {serverType}");
                    return;
                }

                CheckUpdateSWFeedback(false, "0x8024400F", serverType);
            }

            // Verifica Checksum

            bool hashIsNotCorrect = true;

            // The setup file is opened with shared read access, hashed with SHA-256 and rendered
            // as 64 lowercase hex characters, then compared case-insensitively with the INI sha256
            // value; hashIsNotCorrect starts true, so a missing file or any caught exception
            // counts as a mismatch.
            using (SHA256 mySHA256 = SHA256.Create())
            {
                FileInfo fiInfo = new FileInfo(localReleaseName);
                FileStream fiStream = null;

                if (fiInfo.Exists)
                {
                    try
                    {
                        fiStream = fiInfo.Open(FileMode.Open, FileAccess.Read, FileShare.Read);

                        if (fiStream != null)
                        {
                            try
                            {
                                // recupero stream da inizio file
                                fiStream.Position = 0;

                                // Compute the hash of the fileStream.
                                byte[] hashValue = mySHA256.ComputeHash(fiStream);

                                StringBuilder sb = new StringBuilder();
                                // Each byte becomes two hex digits, for example 0x0A becomes "0a".
                                for (int i = 0; i < hashValue.Length; i++)
                                {
                                    // Print the string value of the Hex.
                                    sb.Append(hashValue[i].ToString("x2"));
                                }

                                // An empty or absent sha256 entry never equals the 64-character
                                // hex string, so it fails the check.
                                if ((hashValue != null) && (string.Equals(sb.ToString(), onlineReleaseHash, StringComparison.OrdinalIgnoreCase)))
                                {
                                    hashIsNotCorrect = false;
                                }
                                else
                                {
                                    Dispaccio.Instance.WriteErr($"Hash errato, ini dice {onlineReleaseHash} ma il computato è {sb}");
                                    hashIsNotCorrect = true;
                                }
                            }
                            catch (IOException ex)
                            {
                                Dispaccio.Instance.WriteErr("I/O Exception: " + ex.Message);
                                hashIsNotCorrect = true;
                            }
                            catch (UnauthorizedAccessException ex)
                            {
                                Dispaccio.Instance.WriteErr("Access Exception: " + ex.Message);
                                hashIsNotCorrect = true;
                            }

                        }

                    }
                    catch (IOException ex)
                    {
                        Dispaccio.Instance.WriteErr("I/O Exception: " + ex.Message);
                        hashIsNotCorrect = true;
                    }
                    finally
                    {
                        if (fiStream != null)
                        {
                            fiStream.Dispose();
                        }
                    }
                }
            }

            if (hashIsNotCorrect)
            {
                CheckUpdateSWFeedback(true, "0x8024F001", serverType);
                // Deleting the rejected file makes the next attempt download it again instead of
                // reusing it at the existence check above.
                File.Delete(localReleaseName);
                return;
            }

            // avvia setup
            var proc = new ProcessStartInfo();
            // The verified setup is launched with no arguments in a normal visible window.
            var fileName = localReleaseName;
            var arguments = string.Empty;

            proc.Arguments = arguments;
            proc.FileName = fileName;
            proc.WindowStyle = ProcessWindowStyle.Normal;
            proc.CreateNoWindow = false;

            int exitCode;
            try
            {
                // The main window is closed right after the setup starts, and the thread then
                // blocks until the setup exits so that its exit code can be read.
                using (System.Diagnostics.Process exeProcess = System.Diagnostics.Process.Start(proc))
                {
                    Dispaccio.Instance.CommonUseIntance.CloseWindow("MainW");
                    exeProcess.WaitForExit();
                    exitCode = exeProcess.ExitCode;
                }
            }
            catch (Exception ex)
            {
                // Any exception from starting or waiting on the setup is reported with its own
                // error code and logged with its stack trace.
                CheckUpdateSWFeedback(true, "0x80242004", serverType);
                Dispaccio.Instance.WriteErr("Durante l\'esecuzione di " + localReleaseName + " si è verificata la seguente eccezione: " + ex.Message + " \n Stacktrace: " + ex.StackTrace);
                return;
            }

            // Only exit code 0 counts as success; any other value is reported and logged with the
            // code.
            if (exitCode != 0)
            {
                CheckUpdateSWFeedback(true, "0x8024200B", serverType);
                Dispaccio.Instance.WriteErr($"L\'esecuzione del setup {localReleaseName} è fallita con esito {exitCode}");
                return; // Exit here if exe outcome is <> 0
            }

            //Finita installazione silente: chiude il feedback
            CheckUpdateSWFeedback(false, null, serverType);
        }

        /// <summary>
        /// Resolves both paths to absolute form and requires the candidate to start with the folder
        /// plus a trailing separator, compared case-insensitively as Windows paths are; for example
        /// folder C:\Dl with path C:\Dl\..\x.exe resolves to C:\x.exe and fails, and exceptions
        /// from invalid path characters also give false.
        /// </summary>
        private static bool IsPathInsideFolder(string folder, string path)
        {
            try
            {
                // An empty or null folder is taken as the current directory.
                string basePath = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
                // The added separator keeps a sibling such as C:\Dl2\a.exe from passing as inside
                // C:\Dl.
                if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    basePath += Path.DirectorySeparatorChar;
                }
                string fullPath = Path.GetFullPath(path);
                return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Chooses between three cases. isError true shows the base text, the error label and the
        /// code (or "---" when the code is empty) and sends a Sentry event. isError false with a
        /// non-empty code shows only the base text as progress. isError false with a null or empty
        /// code closes the alert. When FeedbackSWUpdate is not Enable the alert is always closed,
        /// yet error events still reach Sentry.
        /// </summary>
        public void CheckUpdateSWFeedback(bool isError = false, string errCode = "0x8024400F", EnumUpdateServerType serverType = EnumUpdateServerType.Nextcloud)
        {
            bool isClose = false;

            StringBuilder feedbackMsg = new StringBuilder(Dispaccio.Instance.GetTranslation("txt_576"));
            if (isError)
            {
                feedbackMsg.Append(Environment.NewLine);
                feedbackMsg.Append(Environment.NewLine);
                feedbackMsg.Append(Dispaccio.Instance.GetTranslation("txt_141"));
                if (string.IsNullOrEmpty(errCode))
                {
                    feedbackMsg.Append("---");
                }
                else
                {
                    feedbackMsg.Append(" " + errCode);
                }

                // Every error call produces one Sentry event tagged with the code and server type,
                // independently of the alert setting.
                Sentry.SentrySdk.CaptureMessage("Software update error", scope =>
                {
                    scope.SetTag("log.type", "update.error");
                    scope.SetTag("update.error.code", errCode);
                    scope.SetTag("update.servertype", serverType.ToString());
                });
            }
            else if (string.IsNullOrEmpty(errCode))
            {
                isClose = true;
            }

            if ((isClose) || (Dispaccio.Instance.UserProfileSettingsInUse.FeedbackSWUpdate != (int)EnumFeedbackSWUpdate.Enable)) //se feedback disattivato alert auto chiudi
            {
                Dispaccio.Instance.CommonUseIntance.AlertMSGClose();
            }
            else
            {
                Dispaccio.Instance.CommonUseIntance.AlertMSGShow(feedbackMsg.ToString(), isError);
            }
        }
        #endregion

        #region Scadenza

        /// <summary>
        ///Controlla se il SW è scaduto.
        ///Tenta chiamata online
        ///alternativamente controlla la data di sistema
        /// </summary>
        /// <returns></returns>
        public bool CheckExpire()
        {
            _ = Execution.Environment;
            // Reset first; every return path below overwrites it with OnlineDate, OfflineDate or
            // TimeTravel, so the caller can tell which source decided.
            Dispaccio.Instance.ExpireCheckResult = EnumExpireCheckResult.NotChecked;

            // The ping only picks the route; a reachable network whose time server fails still
            // falls back to CheckExpireOffline inside CheckExpireOnline.
            bool pingOnline = PING();

            if (!pingOnline)
            {
                return CheckExpireOffline();
            }
            return CheckExpireOnline();
        }

        // Check for Expiry Warning
        public void CheckExpireWarning()
        {
            // Nothing is computed or shown unless the distribution enables expiry warnings.
            if (Dispaccio.Instance.DistributionInUse.EnableExpireWarning == true)
            {
                // Default value of 365 days ahead of expire date
                int OnlineRemainingDays = 365;
                
                DateTime OfflineDate = DateTime.UtcNow.Date;
                // OnlineRemainingDays counts from the stored LastOnlineDate to expiry; with no
                // stored date, .Value throws, the catch swallows it and the count stays 365,
                // outside the 30-day window.
                DateTime ExpireDate = Execution.Scadenza.Date;
                
                // Calculating differnt remaining days
                try { OnlineRemainingDays = (int)(ExpireDate - Dispaccio.Instance.UserProfileSettingsInUse.LastOnlineDate.Value.Date).TotalDays; }
                catch (Exception) { }

                // OfflineRemainingDays counts from today's UTC date, so a local clock set back
                // lengthens it.
                int OfflineRemainingDays = (int)(ExpireDate - OfflineDate).TotalDays;

                // Min value is 0
                if (OfflineRemainingDays < 0)
                {
                    // Negative counts, meaning expiry has already passed, are clamped so the
                    // message shows 0 days.
                    OfflineRemainingDays = 0;
                }

                // Min value is 0
                if (OnlineRemainingDays < 0)
                {
                    OnlineRemainingDays = 0;
                }

                // Picking lower value in which to check against
                int RemainingDays = int.MaxValue;
                string WarningTriggeredBy = string.Empty;
                // The online count is checked first and wins whenever it is 30 or less; the
                // offline count is used only otherwise. Example: expiry 40 days after the last
                // online date and 20 days after today gives Online 40 and Offline 20, so
                // RemainingDays is 20 and WarningTriggeredBy is "Offline". If neither count is
                // within 30, RemainingDays stays int.MaxValue and no warning appears.
                if (OnlineRemainingDays <= 30)
                {
                    RemainingDays = OnlineRemainingDays;
                    
                    if (!string.IsNullOrEmpty(WarningTriggeredBy))
                    {
                        WarningTriggeredBy += ",";
                    }
                    
                    WarningTriggeredBy += "Online";
                }
                else if (OfflineRemainingDays <= 30)
                {
                    RemainingDays = OfflineRemainingDays;
                    

                    if (!string.IsNullOrEmpty(WarningTriggeredBy))
                    {
                        WarningTriggeredBy += ",";
                    }
                    
                    WarningTriggeredBy += "Offline";
                }

                // Spedizione messaggio in caso di scadenza imminente
                if (RemainingDays <= 30)
                {
                    // Showing Warning
                    Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_539").Replace("#1", RemainingDays.ToString()), 2);

                    // Inviare la segnalazione solo 1 volta per versione
                    if (string.IsNullOrEmpty(Dispaccio.Instance.UserProfileSettingsInUse.LastVerNotifiedExpire) || Dispaccio.Instance.UserProfileSettingsInUse.LastVerNotifiedExpire != Dispaccio.Instance.VersionSW.MajorMinorPatch)
                    {
                        // Save version
                        Dispaccio.Instance.UserProfileSettingsInUse.LastVerNotifiedExpire = Dispaccio.Instance.VersionSW.MajorMinorPatch;

                        // Invio segnalazione di warning
                        Sentry.SentrySdk.CaptureMessage("Software expire warning", scope =>
                        {
                            // The dialog appears on every call inside the window, but this Sentry
                            // event is sent once per Major.Minor.Patch, because
                            // LastVerNotifiedExpire is stored just before it.
                            scope.SetTag("log.type", "expire.warning");
                            // The context carries both start dates and both counts, so the event
                            // shows which side triggered the warning.
                            scope.Contexts["expire.warning"] = new
                            {
                                ExpireDate = ExpireDate,
                                OnlineStartDate = Dispaccio.Instance.UserProfileSettingsInUse.LastOnlineDate?.Date,
                                OfflineStartDate = OfflineDate,
                                RemainingDays = RemainingDays,
                                OnlineRemainingDays = OnlineRemainingDays,
                                OfflineRemainingDays = OfflineRemainingDays,
                                WarningTriggeredBy = WarningTriggeredBy,
                            };
                        });
                    }
                }
            }
        }

        /// <summary>
        ///Controlla contro la data online
        /// indica la data utc di OGGI
        /// </summary>
        /// <returns></returns>
        private bool CheckExpireOnline()
        {
            // A successful read is stored as LastOnlineDate, which later offline checks and the
            // warning count rely on; a null result hands over to CheckExpireOffline, so
            // ExpireCheckResult becomes OfflineDate or TimeTravel instead.
            var onlineDate = GetOnlineDate();
            
            if (onlineDate != null)
            {
                Dispaccio.Instance.UserProfileSettingsInUse.LastOnlineDate = onlineDate;
                Dispaccio.Instance.ExpireCheckResult = EnumExpireCheckResult.OnlineDate;
            }
            else 
            {
                return CheckExpireOffline();
            }

            // Expired when the server date is at or after Execution.Scadenza; full DateTime values
            // are compared, including time of day.
            if (onlineDate >= Execution.Scadenza)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        ///Controlla contro data basata sul sistema e istanze precedenti online
        /// </summary>
        /// <returns></returns>
        private bool CheckExpireOffline()
        {
            // The difference is stored LastOnlineDate minus today's UTC date, so it reaches 7 when
            // the last server date is at least a week ahead of the local clock; for example a
            // stored date 10 days after the system date gives 10 and counts as expired. Without a
            // stored date this check is skipped.
            if (Dispaccio.Instance.UserProfileSettingsInUse.LastOnlineDate != null)
            {
                double daysOfflineTime = (Dispaccio.Instance.UserProfileSettingsInUse.LastOnlineDate.Value.Date - DateTime.UtcNow.Date).TotalDays;
                if (daysOfflineTime >= 7)
                {
                    Dispaccio.Instance.ExpireCheckResult = EnumExpireCheckResult.TimeTravel;
                    return true;
                }
            }

            // Otherwise the outcome is whatever Execution.Environment yields, recorded as
            // OfflineDate.
            Dispaccio.Instance.ExpireCheckResult = EnumExpireCheckResult.OfflineDate;
            return Execution.Environment;
        }

        /// <summary>
        /// Invia una mail di report
        /// </summary>
        public void SendEmail(string messageSubject = null, string messageBody = null, string[] attachmentFiles = null, string additionalRecipients = null)
        {
            // Mail goes out only when the distribution enables email and the user allows crash
            // reports; otherwise the call does nothing and logs nothing.
            if (Dispaccio.Instance.DistributionInUse.EnableEmail && Dispaccio.Instance.UserProfileSettingsInUse.SendCrashReport == (int)EnumSendCrashReport.Enable)
            {
                try
                {
                    MailAddress from = new MailAddress("report.sw@mailer.example", "Report SW");

                    MailAddress to = new MailAddress("report.sw@mailer.example", "Report SW");

                    using (MailMessage message = new MailMessage(from, to))
                    {
                        // MailAddressCollection.Add accepts a comma-separated list, so several
                        // extra recipients can be passed in one string.
                        if (additionalRecipients != null)
                        {
                            message.To.Add(additionalRecipients);
                        }

                        if (string.IsNullOrEmpty(messageSubject))
                        {
                            // The default subject joins CodDistribution and PCCode with no
                            // separator and puts SemVer in brackets; the null-conditional access
                            // leaves PCCode empty when the view model or status is missing.
                            messageSubject = $"Report SW {Dispaccio.Instance.DistributionInUse.CodDistribution}{Dispaccio.Instance.ViewModelOneInstance?.ApplicationStatus?.PCCode} [{Dispaccio.Instance.VersionSW.SemVer}]";
                        }

                        message.Subject = messageSubject;

                        if (String.IsNullOrEmpty(messageBody))
                        {
                            string cultureName = System.Globalization.CultureInfo.CurrentCulture.EnglishName;
                            string hostname = Dns.GetHostName();

                            // The default body flags the missing text and lists the send time in
                            // UTC "u" format, distribution, PC code, versions with commit SHA,
                            // hostname and culture.
                            messageBody =
                                "Attenzione, nessun corpo messaggio fornito." + Environment.NewLine +
                                "Mail spedita il " + DateTime.UtcNow.ToString("u") + Environment.NewLine +
                                "Con distribuzione " + Dispaccio.Instance.DistributionInUse.CodDistribution + Environment.NewLine +
                                "Dal PC " + Dispaccio.Instance.ViewModelOneInstance?.ApplicationStatus?.PCCode + Environment.NewLine +
                                "Versione SW (SHA): " + Dispaccio.Instance.VersionSW.SemVer + " (" + Dispaccio.Instance.VersionSW.CommitSha + ")" + Environment.NewLine +
                                "Versione DLL (SHA): " + Dispaccio.Instance.VersionMelnetorDll.CommitSha + " (" + Dispaccio.Instance.VersionMelnetorDll.CommitSha + ")" + Environment.NewLine +
                                "Hostname PC: " + hostname + Environment.NewLine +
                                "Lingua (Cultura) del PC: " + cultureName;
                        }

                        message.Body = messageBody;

                        // The body counts as HTML when it holds an opening tag followed by a
                        // closing tag with the same name, for example "<b>x</b>" or "<p
                        // class=a>t</p>"; "a < b" or a lone "<br>" stay plain text, and because .
                        // excludes newlines here, a pair whose content spans lines does not match
                        // on its own.
                        Regex rx = new Regex(@"<\s*([^ >]+)[^>]*>.*?<\s*/\s*\1\s*>");
                        
                        // Find matches
                        bool isHtmlBody = rx.IsMatch(messageBody);

                        message.IsBodyHtml = isHtmlBody;

                        // Paths that do not exist are skipped silently, so a missing attachment
                        // does not stop the mail.
                        if (attachmentFiles != null)
                        {
                            // Loop over the attachments passed as an array in argument
                            for (int i = 0; i < attachmentFiles.Length; i++)
                            {
                                // Only add the attachment if it exists
                                if (File.Exists(attachmentFiles[i]))
                                {
                                    message.Attachments.Add(new Attachment(attachmentFiles[i]));
                                }
                            }   
                        }

                        // Initialize a new instance of the SmtpClient class
                        SmtpClient smtp = new SmtpClient()
                        {
                            Port = 587,
                            Host = "smtp.sendgrid.net",
                            EnableSsl = true,
                            UseDefaultCredentials = false,
                            Credentials = new NetworkCredential(
                                "apikey",
                                Environment.GetEnvironmentVariable("Melnetor:SendGrid:Apikey", EnvironmentVariableTarget.Process)), // Getting decrypted key from environment
                            DeliveryMethod = SmtpDeliveryMethod.Network,
                            Timeout = 2000
                        };

                        // The SMTP password comes from the process environment variable that
                        // FromRegistryToEnv sets; the 2000 ms Timeout bounds the synchronous Send.
                        try
                        {
                            smtp.SendCompleted += new SendCompletedEventHandler((s, e) => 
                            {
                                message.Dispose();
                                smtp.Dispose();
                            });

                            // Send is synchronous, so failures throw here and reach the outer
                            // catch, which logs them instead of rethrowing to the caller.
                            smtp.Send(message);
                        }
                        finally 
                        {
                            if (smtp != null) ((IDisposable)smtp).Dispose();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The log records inner exception, message, stack trace and source on
                    // tab-indented lines.
                    Dispaccio.Instance.WriteErr(string.Format("La trasmissione della mail ha riscontrato un'errore:\n\t\"{0}\"\n\t\"{1}\"\n\t\"{2}\"\n\t\"{3}\"", new object[]{
                        ex.InnerException,
                        ex.Message,
                        ex.StackTrace,
                        ex.Source
                    }));
                }
            }
        }

        /// <summary>
        /// Interroga il server dell'ora delle impostazioni (TimeServerAddress, time.nist.gov; porta 13) con un socket TCP e restituisce la data UTC
        /// null se la risposta non è ben formata o in caso di errore
        /// </summary>
        /// <returns></returns>
        public DateTime? GetOnlineDate()
        {
            // Opens a TCP connection to TimeServerAddress on port 13, the daytime service, and
            // reads until the server closes the stream, with 1000 ms socket timeouts; any failure
            // returns null.
            DateTime? onlineDate = default(DateTime?);
            TcpClient client;
            StreamReader sReader;
            Int32 ReplySize;

            try
            {
                using (client = new TcpClient(Dispaccio.Instance.UserProfileSettingsInUse.TimeServerAddress, 13))
                {
                    client.ReceiveTimeout = 1000;
                    client.SendTimeout = 1000;

                    // Characters 7 to 23 of the reply must read yy-MM-dd HH:mm:ss; with
                    // AssumeUniversal and AdjustToUniversal the parsed value is returned as UTC,
                    // and the two-digit year follows the invariant calendar's century rule.
                    using (sReader = new StreamReader(client.GetStream()))
                    {
                        // Aspetta lettura risposta
                        var readTask = sReader.ReadToEnd();

                        ReplySize = readTask.Length;

                        // Meno di 17 caratteri significa chiaramente risposta errata
                        if (ReplySize < 17)
                        {
                            // Substring(7, 17) needs at least 24 characters, so replies of 17 to
                            // 23 characters throw there and also end as null through the catch.
                            return default(DateTime?);
                        }

                        // ottengo stringa di 17 caratteri dalla posizione 7
                        var dateString = readTask.Substring(7, 17);

                        // date stringa in formato definito
                        const string dateStringFormat = "yy-MM-dd HH:mm:ss";

                        // converto a DateTime in UTC
                        onlineDate = DateTime.ParseExact(dateString, dateStringFormat, CultureInfo.InvariantCulture
                            ,DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
                    }
                }
            }
            catch
            {
                // Name resolution, connection, timeout and parse errors all collapse to null,
                // which callers treat as "no online date".
                return default(DateTime?);
            }

            return onlineDate;
        }

        #endregion

        #region Common

        /// <summary>
        /// Legge la licenza dal registro mediante una chiave di decriptazione
        /// </summary>
        public void FromRegistryToEnv(string softwareName = "SoftwareZero")
        {
            // The key path under HKLM\SOFTWARE is built from softwareName and CodDistribution, so
            // each distribution keeps its own values.
            string softwareRegResolver = @"SOFTWARE\Fentalia\" + softwareName + @"\" + Dispaccio.Instance.DistributionInUse.CodDistribution;

            // Opened read-only; a missing key yields null and only the error at the end is logged,
            // leaving both environment variables unset.
            RegistryKey softwareReg = Registry.LocalMachine.OpenSubKey(softwareRegResolver);
            if (softwareReg != null)
            {
                #region Retrieve key Send Grid API

                // Decifrare a runtime
                byte[] registrynew = new byte[0];
                // Key derivation: a fixed 16-byte ASCII block is AES-encrypted in ECB mode with
                // PKCS7 under LicenseKeyBase; PKCS7 adds a full padding block to a 16-byte input,
                // so registrynew is 32 bytes, the size used below as the HMAC key and the 256-bit
                // decryption key.
                byte[] stringToEncrypt = System.Text.Encoding.ASCII.GetBytes("FENTALIAfentalia");

                using(var rMgr = new AesManaged
                {
                    // modalità di criptazione
                    KeySize = 256,
                    BlockSize = 128,
                    Mode = CipherMode.ECB,
                    Padding = PaddingMode.PKCS7,
                    Key = Dispaccio.Instance.DistributionInUse.LicenseKeyBase.Length == 32 ? Dispaccio.Instance.DistributionInUse.LicenseKeyBase : new byte[32],
                    IV = new byte[16] // 0 pads
                }) {
                    using(var normalEncryptor = rMgr.CreateEncryptor())
                    {
                        registrynew = normalEncryptor.TransformFinalBlock(stringToEncrypt, 0, stringToEncrypt.Length);
                    };
                }

                // Here okLength only means the base64 decoding succeeded; the real length check
                // follows.
                bool okLength = false;

                // The decoded SendGridApi value is a 16-byte IV, then 80 bytes of ciphertext, then
                // a 32-byte HMAC-SHA256 tag, 128 bytes in total.
                uint IvLength = 16;
                uint CipherLength = 80;
                uint MacLength = 32;

                string registy = (string)softwareReg.GetValue("SendGridApi", string.Empty) ;
                byte[] registrycry = null;
                if (!string.IsNullOrEmpty(registy))
                {
                    try{
                        registrycry = Convert.FromBase64String(registy); 
                        okLength = true;
                    } catch{
                        okLength = false;
                    }
                }

                // An empty value, bad base64 or any length other than 128 bytes logs the length
                // error and skips to the license part.
                if (okLength && registrycry.Length == (IvLength+CipherLength+MacLength))
                {
                    // Iv	        16 byte
                    // Cipher	    80 byte
                    // Mac	        32 byte

                    byte[] iv = new byte[IvLength];
                    byte[] ciphertext = new byte[CipherLength];
                    byte[] mac = new byte[MacLength];

                    System.Buffer.BlockCopy(registrycry, 0, iv, 0, iv.Length);
                    System.Buffer.BlockCopy(registrycry, iv.Length, ciphertext, 0, ciphertext.Length);
                    System.Buffer.BlockCopy(registrycry, iv.Length + ciphertext.Length, mac, 0, mac.Length);

                    byte[] mymac = null;
                    // The tag covers the IV followed by the ciphertext, so both are checked before
                    // anything is decrypted.
                    byte[] maccheck = new byte[iv.Length + ciphertext.Length];
                    System.Buffer.BlockCopy(iv, 0, maccheck, 0, iv.Length);
                    System.Buffer.BlockCopy(ciphertext, 0, maccheck, iv.Length, ciphertext.Length);


                    using (var macAlgo = new HMACSHA256(registrynew))
                    {
                        mymac = macAlgo.ComputeHash(maccheck);
                    }

                    // A tag mismatch logs an error and leaves the variable unset.
                    if (Enumerable.SequenceEqual(mymac, mac))
                    {
                        // Decryption uses the derived 32-byte key, CFB mode and the stored IV; a
                        // 69-byte key padded with PKCS7 takes 69 + 11 = 80 bytes, matching
                        // CipherLength.
                        RijndaelManaged myRij = new RijndaelManaged();
                        // modalità di criptazione
                        myRij.KeySize = 256;
                        myRij.Key = registrynew;
                        myRij.BlockSize = 128;
                        myRij.Mode = CipherMode.CFB;
                        myRij.Padding = PaddingMode.PKCS7;
                        myRij.IV = iv;

                        byte[] mytemp = null;

                        // This using disposes myRij together with the decryptor.
                        using (var decrypter = myRij)
                        {
                            using (var decryptic = decrypter.CreateDecryptor())
                            {
                                mytemp = decryptic.TransformFinalBlock(ciphertext, 0, ciphertext.Length);
                            }
                        }

                        string result = System.Text.Encoding.ASCII.GetString(mytemp);

                        // Only an ASCII result of exactly 69 characters is published, as the
                        // process-level variable that SendEmail reads.
                        if (!string.IsNullOrEmpty(result) && result.Length == 69)
                        {
                            Environment.SetEnvironmentVariable("Melnetor:SendGrid:Apikey", result, EnvironmentVariableTarget.Process);
                        }

                        else
                        {
                            Dispaccio.Instance.WriteErr("Fallita decriptazione SendGrid API key, lunghezza chiave non torna");
                        }
                    }

                    else
                    {
                        Dispaccio.Instance.WriteErr("Fallita decriptazione SendGrid API key, HMAC del valore a registro non torna");
                    }
                }
                else
                {
                    Dispaccio.Instance.WriteErr("Fallita decriptazione SendGrid API key, lunghezza valore a registro non torna");
                }
                #endregion

                #region Retrieve License

                // The License value reuses the same flags and lengths: 18 data bytes plus a
                // 32-byte tag, 50 bytes after base64 decoding.
                okLength = false;

                IvLength = 18;
                MacLength = 32;

                registy = (string)softwareReg.GetValue("License", string.Empty) ;
                registrycry = null;
                if (!string.IsNullOrEmpty(registy))
                {
                    try
                    {
                        registrycry = Convert.FromBase64String(registy); 
                        okLength = true;
                    } 
                    catch
                    {
                        okLength = false;
                    }
                }

                // Check versione 0x01 o 0x02
                bool macok = false;
                if (okLength)
                {
                    // The first byte is a format version; it stays inside the 18 data bytes, so
                    // the tag covers it and it is part of the published value.
                    byte version = registrycry[0];
                    // Only versions 1 and 2 with exactly 50 bytes are processed; anything else
                    // leaves macok false.
                    if ((version ==1 || version == 2) && registrycry.Length == (IvLength + MacLength))
                    {
                        byte[] licensedata = new byte[IvLength];
                        byte[] mac = new byte[MacLength];

                        System.Buffer.BlockCopy(registrycry, 0, licensedata, 0, licensedata.Length);
                        System.Buffer.BlockCopy(registrycry, licensedata.Length, mac, 0, mac.Length);

                        byte[] mymac = null;

                        using (var macAlgo = new HMACSHA256(registrynew))
                        {
                            mymac = macAlgo.ComputeHash(licensedata);
                        }

                        // The license is not decrypted: the tag-verified 18 bytes are
                        // base64-encoded again, giving 24 characters with no padding, and
                        // published for the process.
                        if (Enumerable.SequenceEqual(mymac, mac))
                        {
                            string result = Convert.ToBase64String(licensedata);
                            Environment.SetEnvironmentVariable("Autr:License:Code", result, EnvironmentVariableTarget.Process);
                            macok = true;
                        }
                        else
                        {
                            Dispaccio.Instance.WriteErr("Fallita decriptazione codice licenza, HMAC del valore a registro non torna");
                        }
                    }
                }
                // Any route that did not publish the license ends here with a logged error.
                if (!macok)
                {
                    Dispaccio.Instance.WriteErr("Fallita decriptazione codice licenza, lunghezza valore a registro non torna");
                    return;
                }

                #endregion
            }
            else
            {
                // Without the registry key neither variable is set, so mail and license code
                // depending on them find nothing.
                Dispaccio.Instance.WriteErr("Chiave di registro " + softwareRegResolver + " non trovata in HKLM");
            }
        }

        /// <summary>
        /// Tentativo di ping dell'indirizzo delle impostazioni (PingAddress)
        /// </summary>
        /// <returns></returns>
        public bool PING()
        {
            // Sends one 32-byte echo with a 1000 ms timeout to PingAddress; true only on Success,
            // and any exception gives false.
            try
            {

                Ping pingSender = new Ping(); 

                string host = Dispaccio.Instance.UserProfileSettingsInUse.PingAddress;

                byte[] buffer = new byte[32];
                int timeout = 1000;
                PingOptions pingOptions = new PingOptions();

                PingReply reply = pingSender.Send(host, timeout, buffer, pingOptions);

                pingSender.Dispose();

                return (reply.Status == IPStatus.Success);
            }
            catch (Exception)
            {
                return false;
            }

        }

        /// <summary>
        /// The IP-based lookup runs first, and the settings-based lookup is used only when it
        /// returns null.
        /// </summary>
        public RegionInfo GetCountryByAny()
        {
            return 
                GetCountryByIP(null, 1000u) ??
                GetCountryBySettings();
        }

        #endregion
    }
}
