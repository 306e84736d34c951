/*
 * Runs the software update check, the expiry checks and the report mail, and builds the
 * COMP_TMORTO map, all by reading and writing the global state held in Priv.Dispaccio.Instance.
 * Create_Tmorto copies the ECU table, may override its first column from file values, and pushes
 * clamped or zeroed entries into Plist. CheckUpdateSW downloads a release list, compares semantic
 * versions and release dates, asks the user, then downloads, hashes and runs the setup, reporting
 * each step through CheckUpdateSWFeedback. CheckExpire picks an online check, which records
 * LastOnlineDate from GetOnlineDate, or an offline check. CheckExpireWarning reads that stored
 * date back, and SendEmail and the update check are gated by profile and distribution settings.
 */
using System;
using System.Data;
using System.Linq;
using System.Net.Mail;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using Seltefen.Models;

namespace Seltefen.Common
{
    /// <summary>
    /// Shared methods is a class to define those shareable methods between UI and Priv that can't be inserted in Seltefen.Common.Commoncs
    /// these are the one that use intensively UI classes or eProg Class (like Injector)
    /// </summary>
    public partial class Shared
    {
        /// <summary>
        /// Builds the COMP_TMORTO values for an injector and writes them into Plist. updateFrom
        /// picks where column 0 comes from and whether the active flag is set. Recalc asks for the
        /// table to be refitted before it is pushed.
        /// </summary>
        public void Create_Tmorto(int _idinj, bool Recalc, EnumConstByte updateFrom)
        {
            int idInj = _idinj;
            // An id of -1 means the injector type shown in the view model. Its double value is
            // truncated by the cast, so 12.0 becomes 12.
            if (idInj == -1)
            {
                idInj = (int)Priv.Dispaccio.Instance.ViewModelOneInstance.ID_TIPO_INJ.ValueDouble;
            }

            // Matches the id against the string CodInjector first and falls back to the integer
            // CodInjectorAlter. If neither matches, the method writes nothing.
            var inj = Priv.Dispaccio.Instance.InjectorList.FirstOrDefault(x => x.CodInjector == idInj.ToString()) ??
                      Priv.Dispaccio.Instance.InjectorList.FirstOrDefault(x => x.CodInjectorAlter == idInj);
            if (inj != null)
            {
                // Without a COMP_TMORTO entry in Comps, nothing further happens and Plist is left
                // as it was.
                var v = Priv.Dispaccio.Instance.Comps.FirstOrDefault(x => x.CodComp == "COMP_TMORTO");

                if (v != null)
                {
                    // UpdateData runs before DataFromECU is copied, so whatever it refreshes is
                    // already in place when the copy is taken.
                    Priv.Dispaccio.Instance.ViewModelOneInstance.GetCompDataByName("COMP_TMORTO").UpdateData();

                    // DataTable.Copy duplicates structure and rows, so the edits below change only
                    // dt and not the comp's own table.
                    var dt = v.DataFromECU.Copy();

                    // Only the two file modes overwrite column 0. Row i reads parameter
                    // COMP_PRESS_GAS_VAL_i and divides it by 1000, so a file value of 2500 becomes
                    // 2.5 in the table.
                    if (updateFrom is EnumConstByte.UseValueFromLoadedFile or EnumConstByte.UseValueFromDefaultFile)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            // The row index is the parameter suffix, so row 0 uses
                            // COMP_PRESS_GAS_VAL_0 and row 3 uses COMP_PRESS_GAS_VAL_3.
                            MessageParameter p = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x =>
                                x.Parameter.Name == "COMP_PRESS_GAS_VAL_" + i);
                            if (updateFrom == EnumConstByte.UseValueFromLoadedFile)
                                dt.Rows[i][0] = SELTEFENConvert.ToDouble(p.ValoreFromLoadedFile) / 1000;
                            else
                                dt.Rows[i][0] = SELTEFENConvert.ToDouble(p.ValoreFromDefaultFile) / 1000;

                        }
                    }


                    // The map is built only when both B1 and B3 are non-zero, or when the user
                    // level is Fentalia. Otherwise the else branch writes an all-zero map and sets
                    // the active flag to 0.
                    if ((inj.B1 != 0 && inj.B3 != 0) ||
                        Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel ==
                        EnumUserLevel.Fentalia)
                    {

                        // When this stays true, the Tmorto values that came with the loaded file
                        // are kept and no row of dt is pushed to Plist.
                        var justUpdateTable_WithLoadedFile = updateFrom == EnumConstByte.UseValueFromLoadedFile;
                        // COMP_TMORTO_PERC_0 serves only as a marker of whether the loaded file
                        // carried any Tmorto values.
                        MessageParameter p1 = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.COMP_TMORTO_PERC_0.ToString());
                        if (justUpdateTable_WithLoadedFile && p1.Exist() && p1.ValoreFromLoadedFile == null)
                        {
                            //CASE: BCA01
                            //Richiesto Tmorto value updated from loaded file but in the file there are no Tmorto values: suppose that actual tmorto is default so should be processed the recalculation
                            justUpdateTable_WithLoadedFile = false;
                            Recalc = true;
                        }
                        
                                
                        // This path is taken for every mode except a loaded file that does contain
                        // Tmorto values.
                        if (!justUpdateTable_WithLoadedFile)
                        {
                            //CASE: BCA02
                            if (Recalc)
                            {
                                // The three points passed to Parabola are (1, B1), (2, 0) and (3,
                                // B3), so the middle point is always 0. The table it works on is
                                // dt, which the loop below then reads.
                                double[] x = { 1, 2, 3 };
                                double[] y = { inj.B1, 0, inj.B3 };
                                var k = new Parabola() { XValues3Points = x, YValues3Points = y, ValuesTable = dt };
                                k.FillTable();
                            }

                            // Column 1 of each row is read as an integer and clamped to -100..100,
                            // so 137 becomes 100 and -250 becomes -100. It is stored under
                            // ValueStartWith plus the row index. Without Recalc these are the
                            // copied ECU values.
                            for (int i = 0; i < dt.Rows.Count; i++)
                            {
                                var val = SELTEFENConvert.ToInt32(dt.Rows[i][1]);
                                if (val < -100) val = -100;
                                if (val > 100) val = 100;
                                Priv.Dispaccio.Instance.Plist.Add(v.ValueStartWith + i, val);
                            }

                        }




                        // The active flag is set to 1 only for the default file, ChangeInj and
                        // AutoTuning. For a loaded file, and for any other mode, this method
                        // leaves the flag untouched.
                        if (updateFrom == EnumConstByte.UseValueFromDefaultFile || updateFrom == EnumConstByte.ChangeInj || updateFrom == EnumConstByte.AutoTuning)
                        {
                            Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.COMP_TMORTO_ACTIVE.ToString(), 1);
                        }


                    }
                    else
                    {
                        //Impostare mappa vuota 0
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            // Writes one zero per table row, so the key range matches the filled
                            // case, and then switches the map off.
                            Priv.Dispaccio.Instance.Plist.Add(v.ValueStartWith + i, 0);
                        }
                        Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.COMP_TMORTO_ACTIVE.ToString(), 0);
                    }



                }
            }
        }

        /// <summary>
        /// Runs the update flow end to end: gate, connectivity, release list, version comparison,
        /// user confirmation, setup download, hash check and setup execution. Every exit path
        /// reports through CheckUpdateSWFeedback or WriteErr. Passing bypassDailyLimit as true
        /// skips both daily gates.
        /// </summary>
        public void CheckUpdateSW(bool bypassDailyLimit = false)
        {

            Semver.SemVersion localVersion;
            Semver.SemVersion onlineVersion;
            string releaseListFilePath;
            string setupFilePath;
            string setupFileName;
            string hashReleaseFromDriveTXT;
            DateTime releaseDateFromDriveTXT;
            var downloadFolder = Priv.Dispaccio.Instance.Folders.FolderDownload;
            var internetIsAvailable = false;
            var newReleaseIsAvailable = false;
            EnumUpdateServerType serverType = EnumUpdateServerType.Nextcloud;

            // Without the bypass, the check runs only when CheckDailyUpdate equals 2 and the last
            // check was before today. If UpdLastCheck already holds today's date, the method
            // returns at once.
            if (!bypassDailyLimit)
            {
                if (Priv.Dispaccio.Instance.UserProfileSettingsInUse.CheckDailyUpdate != 2) return;
                if (Priv.Dispaccio.Instance.UserProfileSettingsInUse.UpdLastCheck >= DateTime.Now.Date) return;
            }

            // The configured URL must be non-empty and start with the Google Drive share prefix.
            // Otherwise the problem is logged and the method stops before any network access. The
            // download below uses the Nextcloud client and a file name, not this URL.
            if(string.IsNullOrEmpty(Priv.Dispaccio.Instance.DistributionInUse.URLReleaseList) || !Priv.Dispaccio.Instance.DistributionInUse.URLReleaseList.StartsWith("https://drive.google.com/file/d/"))
            {
                Priv.Dispaccio.Instance.WriteErr($"Il link al file ReleaseList: ({Priv.Dispaccio.Instance.DistributionInUse.URLReleaseList}) non esiste o non è conforme ad un link share di Google Drive");
                return;
            }

            //Controllo eventuale errore precedente nel segnalare gli aggironamenti
            CheckUpdateSWFeedback();

            var pcName = System.Net.Dns.GetHostName();
            // Pings google.com with a 32-byte buffer and a 1000 ms timeout. Any non-success
            // status, and any exception, counts as no internet.
            using (System.Net.NetworkInformation.Ping pingSender = new System.Net.NetworkInformation.Ping())
            {
                try
                {
                    string host = "google.com";
                    byte[] buffer = new byte[32];
                    int timeout = 1000;
                    System.Net.NetworkInformation.PingOptions pingOptions = new System.Net.NetworkInformation.PingOptions();
                    var reply = pingSender.Send(host, timeout, buffer, pingOptions);
                    if (reply.Status != System.Net.NetworkInformation.IPStatus.Success)
                    {
                        internetIsAvailable = false;
                    }
                    else
                    {
                        internetIsAvailable = true;
                    }
                }
                catch
                {
                    try
                    {
                        pingSender.Dispose();
                    }
                    catch
                    {

                    }
                    internetIsAvailable = false;
                }
                finally
                {
                    pingSender.Dispose();
                }
            }

            // With no connection, the matching error code is shown and logged through
            // CheckUpdateSWFeedback, and the check ends.
            if (!internetIsAvailable)
            {
                CheckUpdateSWFeedback(true, "0x80246005", serverType); //No internet connection
                return;
            }


            // A failed battery check ends the method without any update feedback.
            if (!Priv.Dispaccio.Instance.CommonUseIntance.CheckBatteryForUpdate())
            {
                return;
            }


            // The list name is built from the distribution code, so code ABC gives
            // ABC_ReleaseList_SW0.ini. It is saved into the download folder.
            string ReleaseList_Name = $"{Priv.Dispaccio.Instance.DistributionInUse.CodDistribution}_ReleaseList_SW0.ini";
            releaseListFilePath = System.IO.Path.Combine(downloadFolder, ReleaseList_Name);
            if (!Priv.Dispaccio.Instance.Nextcloud.DownloadFile(ReleaseList_Name, releaseListFilePath, 4000, false))
            {
                CheckUpdateSWFeedback(true, "0x80244019", serverType); //Update file not found
                Priv.Dispaccio.Instance.WriteErr($"Non sono riuscito a scaricare il file {ReleaseList_Name} da {serverType}");
                return;
            }

            // The daily marker is set only after the release list has arrived, so a failed
            // connection or download leaves the check free to run again the same day.
            Priv.Dispaccio.Instance.UserProfileSettingsInUse.UpdLastCheck = DateTime.Now.Date;
            hashReleaseFromDriveTXT = string.Empty;
            setupFileName = string.Empty;
            releaseDateFromDriveTXT = DateTime.MinValue;

            // The installed version must parse as a strict semantic version, or comparison is
            // impossible and the method stops with an error code.
            if (!Semver.SemVersion.TryParse(Priv.Dispaccio.Instance.VersionSW.SemVer, Semver.SemVersionStyles.Strict, out localVersion) || localVersion is null)
            {
                CheckUpdateSWFeedback(true, "0x80243001", serverType);
                Priv.Dispaccio.Instance.WriteErr("Non sono riuscito ad ottenere la versione locale da Dispaccio.Instance.VersionSW.SemVer");
                return;
            }

            var localReleaseDate = Convert.ToDateTime(Priv.Dispaccio.Instance.VersionSW.CommitDate);

            bool isObsolete = false;

            // The release list is read from the INI file. Read("version", "latest") gives the
            // newest version. The per-release sha256, fileName and date are then looked up with
            // that version string as the second argument.
            using (IniFile ReleaseListIni = new IniFile(releaseListFilePath))
            {
                if (!Semver.SemVersion.TryParse(ReleaseListIni.Read("version", "latest"), Semver.SemVersionStyles.Strict, out onlineVersion) || onlineVersion is null)
                {
                    CheckUpdateSWFeedback(true, "0x8024E004", serverType);
                    Priv.Dispaccio.Instance.WriteErr("Non sono riuscito ad ottenere la versione online da ReleaseListIni.Read(\"version\", \"latest\")");
                    return;
                }


                var latestVersion = onlineVersion.ToString();
                ReleaseListIni.Read("urlDrive", latestVersion);
                hashReleaseFromDriveTXT = ReleaseListIni.Read("sha256", latestVersion);
                setupFileName = ReleaseListIni.Read("fileName", latestVersion);
                try
                {
                    // A missing or unparseable date becomes DateTime.MinValue. With equal versions
                    // this means the update is treated as already installed, because no commit
                    // date is earlier than MinValue.
                    releaseDateFromDriveTXT = Convert.ToDateTime(ReleaseListIni.Read("date", latestVersion));
                }
                catch
                {
                    releaseDateFromDriveTXT = DateTime.MinValue;
                }
                // Only Major.Minor.Patch is used, so 1.4.2-beta looks up 1.4.2. A value of "1"
                // there makes the update mandatory and changes the prompt text.
                var customerVersion = $"{localVersion.Major}.{localVersion.Minor}.{localVersion.Patch}";
                if (ReleaseListIni.Read("isObsolete", customerVersion) == "1") isObsolete = true;
            }

            // The bytes are kept in memory before the file is deleted, so they can still be
            // attached to the Sentry event after the user answers.
            var ReleaseListBytes = System.IO.File.ReadAllBytes(releaseListFilePath);
            System.IO.File.Delete(releaseListFilePath);

            // Only -1, 0 and 1 are handled as expected results. 1 means the online version sorts
            // after the local one, -1 before it, and 0 equal. Anything else goes to the default
            // branch.
            int ComparisonResult = onlineVersion.CompareSortOrderTo(localVersion);
            switch (ComparisonResult)
            {
                case 0:
                    // With equal versions, a rebuild is detected by date: an online release date
                    // later than the local commit date counts as a new release.
                    if (localReleaseDate < releaseDateFromDriveTXT)
                    {
                        newReleaseIsAvailable = true;
                    }
                    else
                    {
                        CheckUpdateSWFeedback(true, "0x80240003", serverType); //Update already installed (not new)
                        newReleaseIsAvailable = false;
                    }
                    break;
                case -1:
                    //Censura di sicurezza se la versione dell'installazione fosse più aggiornata rispetto a Drive
                    //regola solo da usare in fase di sviluppo dove magari non si è aggiornato il file .ini di configurazione
                    CheckUpdateSWFeedback(true, "0x80248006", serverType);
                    Priv.Dispaccio.Instance.WriteErr($"La versione online ({onlineVersion}) risulta più vecchia di quella locale ({localVersion}), aggiornare Drive o mettere a posto questa Build");
                    newReleaseIsAvailable = false;
                    break;
                case 1:
                    newReleaseIsAvailable = true;
                    break;
                default:
                    CheckUpdateSWFeedback(true, "0x80248FFF", serverType);
                    Priv.Dispaccio.Instance.WriteErr($"La comparazione delle versioni online ({onlineVersion}) e locale ({localVersion}) ha tornato un risultato inaspettato vedi classe Version");
                    newReleaseIsAvailable = false;
                    break;

            }

            if (!newReleaseIsAvailable)
            {
                return;
            }

            // Passing isError false with a null code closes any alert left open by earlier steps
            // before the confirmation dialog appears.
            CheckUpdateSWFeedback(false, null, serverType);

            // Shows a confirmation dialog in mode 1. It lists the local version and commit date,
            // then the online version and release date, both formatted yyyy-MM-dd. The heading
            // text changes when the update is mandatory.
            var isToUpdate = Priv.Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(
                Priv.Dispaccio.Instance.GetTranslation(isObsolete ? "txt_708" : "txt_575") + Environment.NewLine + // Nuova versione disponibile
                Priv.Dispaccio.Instance.GetTranslation("txt_081") + " " + localVersion.ToString() + " - " + localReleaseDate.ToString("yyyy-MM-dd") + Environment.NewLine + // Tua
                Priv.Dispaccio.Instance.GetTranslation("txt_082") + " " + onlineVersion.ToString() + " - " + releaseDateFromDriveTXT.ToString("yyyy-MM-dd") + Environment.NewLine + // Nostra
                Priv.Dispaccio.Instance.GetTranslation("txt_608"), 1);  // Aggiornare?
            // Every prompt is logged to Sentry at Info level with both versions, the user's
            // answer, the server type and the mandatory flag. The release list is attached under
            // its original name.
            Sentry.SentrySdk.CaptureMessage("Software update confirmation", scope =>
            {
                scope.SetTag("log.type", "update.confirm");
                scope.SetTag("update.confirm.oldversion", localVersion.ToString());
                scope.SetTag("update.confirm.newversion", onlineVersion.ToString());
                scope.SetTag("update.confirm.userchoice", isToUpdate ? "yes" : "no");
                scope.SetTag("update.servertype", serverType.ToString());
                scope.SetTag("update.mandatory", isObsolete ? "1" : "0");
                scope.AddAttachment(ReleaseListBytes, ReleaseList_Name);
            }, Sentry.SentryLevel.Info);
            ReleaseListBytes = null;

            // Declining an optional update just returns. Declining a mandatory one shows a
            // blocking alert and then closes the software.
            if (!isToUpdate)
            {
                // Se l'aggiornamento è obsoleto e l'utente non lo vuole installare si blocca l'applicativo come estensione temporanea
                if (isObsolete)
                {
                    Priv.Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Priv.Dispaccio.Instance.GetTranslation("txt_520"), true); // Aggiornamento obbligatorio, si chiuderà per poterlo installare 
                    Priv.Dispaccio.Instance.CommonUseIntance.CloseSoftware();
                }
                return;
            }

            // A non-empty code with isError false shows only the generic checking text, and only
            // when FeedbackSWUpdate is 2.
            CheckUpdateSWFeedback(false, "0x8024400F", serverType);   //In attesa del file di aggiornamento

            setupFilePath = System.IO.Path.Combine(downloadFolder, setupFileName);
            // The setup name comes from the INI file, and this rejects names that resolve outside
            // the download folder. Path.Combine returns a rooted second argument unchanged, so
            // both "..\x.exe" and an absolute path fail here.
            if (!IsPathInsideFolder(downloadFolder, setupFilePath))
            {
                CheckUpdateSWFeedback(true, "0x80246007", serverType); //Error downloading update
                Priv.Dispaccio.Instance.WriteErr($"Il nome del file di setup ({setupFileName}) non indica un file nella cartella {downloadFolder}");
                return;
            }
            // A setup file already in the folder is reused without downloading, but it still goes
            // through the hash check below.
            if (!System.IO.File.Exists(setupFilePath))
            {
                CheckUpdateSWFeedback(false, null, serverType);

                // The setup download gets a timeout of 100000, and its own progress feedback
                // follows the FeedbackSWUpdate setting.
                bool downloadResult = Priv.Dispaccio.Instance.Nextcloud.DownloadFile(setupFileName, setupFilePath, 100000, feedback: Priv.Dispaccio.Instance.UserProfileSettingsInUse.FeedbackSWUpdate == 2);

                if (!downloadResult)
                {
                    // The waiting message is shown first and then replaced by the download error,
                    // so the user ends on the error text.
                    CheckUpdateSWFeedback(false, "0x8024400F", serverType);
                    CheckUpdateSWFeedback(true, "0x80246007", serverType); //Error downloading update
                    Priv.Dispaccio.Instance.WriteErr($"Non sono riuscito a scaricare il file {setupFileName} da {serverType}");

                    return;
                }
                CheckUpdateSWFeedback(false, "0x8024400F", serverType); //In attesa del file di aggiornamento
            }
            // The flag holds true until the computed hash equals the INI value. The check after
            // this block treats true as failure, so a missing file, an I/O error or a mismatch all
            // lead to deletion and return.
            var hashSetupFileOK = true;



            using (System.Security.Cryptography.SHA256 Sha256 = System.Security.Cryptography.SHA256.Create())
            {
                System.IO.FileInfo fi = new System.IO.FileInfo(setupFilePath);
                System.IO.FileStream fs = null;

                if (fi.Exists)
                {
                    try
                    {
                        // The file is opened read-only with FileShare.Read, so other readers are
                        // not locked out while it is hashed.
                        fs = fi.Open(System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
                        if (fs != null)
                        {
                            try
                            {
                                fs.Position = 0;
                                // Hashes the whole file from position 0. Each of the 32 digest
                                // bytes becomes two lower-case hex digits (0x0A gives "0a"), and
                                // the 64-character result is compared with the INI value ignoring
                                // case.
                                byte[] SetupHashBytes = Sha256.ComputeHash(fs);
                                System.Text.StringBuilder builder = new System.Text.StringBuilder();
                                for (int i = 0; i < SetupHashBytes.Length; i++)
                                {
                                    builder.Append(SetupHashBytes[i].ToString("x2"));
                                }

                                if (SetupHashBytes != null && string.Equals(builder.ToString(), hashReleaseFromDriveTXT, StringComparison.OrdinalIgnoreCase))
                                {
                                    hashSetupFileOK = false;
                                }
                                else
                                {
                                    Priv.Dispaccio.Instance.WriteErr($"Hash errato, ini dice {hashReleaseFromDriveTXT} ma il computato è {builder}");
                                    hashSetupFileOK = true;
                                }

                            }
                            catch (System.IO.IOException e)
                            {
                                Priv.Dispaccio.Instance.WriteErr($"I/O Exception: {e.Message}");
                                hashSetupFileOK = true;
                            }
                            catch (UnauthorizedAccessException e)
                            {
                                Priv.Dispaccio.Instance.WriteErr($"Access Exception: {e.Message}");
                                hashSetupFileOK = true;
                            }
                        }
                    }
                    catch (System.IO.IOException e)
                    {
                        Priv.Dispaccio.Instance.WriteErr($"I/O Exception: {e.Message}");

                        hashSetupFileOK = true;
                    }
                    finally
                    {
                        if (fs != null) fs.Dispose();
                    }
                }
            }


            //FAILURE HASH
            if (hashSetupFileOK)
            {
                // The rejected setup is deleted, so the next run downloads it again instead of
                // reusing it through the File.Exists shortcut above.
                CheckUpdateSWFeedback(true, "0x8024F001", serverType); //Hash verifica aggiornamento fallita
                System.IO.File.Delete(setupFilePath);
                return;
            }

            // The setup is started directly as the executable, with no arguments and a normal
            // visible window.
            System.Diagnostics.ProcessStartInfo processStart = new System.Diagnostics.ProcessStartInfo
            {
                Arguments = string.Empty,
                FileName = setupFilePath,
                WindowStyle = System.Diagnostics.ProcessWindowStyle.Normal,
                CreateNoWindow = false
            };


            int driverSetupExitCode;
            try
            {
                // The main window is closed right after the setup starts. The method then blocks
                // until the setup process exits and reads its exit code.
                using (System.Diagnostics.Process driverSetupProcess = System.Diagnostics.Process.Start(processStart))
                {
                    Priv.Dispaccio.Instance.CommonUseIntance.CloseWindow("MainW");
                    driverSetupProcess.WaitForExit();

                    // Retrieve the app's exit code
                    driverSetupExitCode = driverSetupProcess.ExitCode;


                }



            }
            catch (Exception ex)
            {
                // Any exception while starting or waiting for the setup is reported with an error
                // code. Message and stack trace are logged, and the method stops.
                CheckUpdateSWFeedback(true, "0x80242004", serverType); // Errore download
                Priv.Dispaccio.Instance.WriteErr($"Durante l'esecuzione di {setupFilePath} " +
                                                    $"si è verificata la seguente eccezione: {ex.Message}" +
                                                    $" \n Stacktrace: {ex.StackTrace}");
                return;
            }
            // Any non-zero exit code from the setup counts as a failed installation.
            if (driverSetupExitCode != 0)
            {

                CheckUpdateSWFeedback(true, "0x8024200B", serverType); // Errore esecuzione setup
                Priv.Dispaccio.Instance.WriteErr($"L'esecuzione del setup {setupFilePath} è fallita con esito {driverSetupExitCode}");
                return;
            }

            // informo eventuali errori precedenti
            CheckUpdateSWFeedback(false, null, serverType);
        }

        /// <summary>
        /// Resolves both paths to full form and requires the candidate to start with the base
        /// folder plus a separator, ignoring case. The added separator stops C:\dl from matching
        /// C:\dl2\x.exe. An empty base means the current directory. Any exception, such as invalid
        /// path characters, returns false.
        /// </summary>
        private static bool IsPathInsideFolder(string baseFolder, string path)
        {
            try
            {
                var root = System.IO.Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder);
                if (!root.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                {
                    root += System.IO.Path.DirectorySeparatorChar;
                }
                var full = System.IO.Path.GetFullPath(path);
                return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Has three modes. With isError true, it builds the checking text with the error code
        /// appended and sends a Sentry event. With isError false and an empty code, it only closes
        /// the alert. With isError false and a code, it shows the plain checking text. Nothing is
        /// shown unless FeedbackSWUpdate is 2, though errors still reach Sentry.
        /// </summary>
        public void CheckUpdateSWFeedback(bool isError = false, string errCode = "0x8024400F", EnumUpdateServerType serverType = EnumUpdateServerType.Nextcloud)
        {
            var outOfBand = false;
            var updateMessage = new System.Text.StringBuilder(Priv.Dispaccio.Instance.GetTranslation("txt_576")); //Controllo aggiornamento...
            if (isError)
            {
                updateMessage.Append(Environment.NewLine + Environment.NewLine);
                updateMessage.Append(Priv.Dispaccio.Instance.GetTranslation("txt_141")); // Errore
                // An empty code is shown as "---" so the error line is never left bare.
                if (string.IsNullOrEmpty(errCode))
                {
                    updateMessage.Append("---");
                }
                else
                {
                    updateMessage.Append(" " + errCode);
                }
                Sentry.SentrySdk.CaptureMessage("Software update error", scope =>
                {
                    scope.SetTag("log.type", "update.error");
                    scope.SetTag("update.error.code", errCode);
                    scope.SetTag("update.servertype", serverType.ToString());
                }, Sentry.SentryLevel.Info);
            }
            else if (string.IsNullOrEmpty(errCode))
            {
                outOfBand = true;
            }

            if (outOfBand || Priv.Dispaccio.Instance.UserProfileSettingsInUse.FeedbackSWUpdate != 2)
            {
                Priv.Dispaccio.Instance.CommonUseIntance.AlertMSGClose();
                return;
            }

            Priv.Dispaccio.Instance.CommonUseIntance.AlertMSGShow(updateMessage.ToString(), isError);
        }

        /// <summary>
        /// Resets ExpireCheckResult to NotChecked, then lets PING pick the online or offline check.
        /// The returned value and the final ExpireCheckResult come entirely from that branch.
        /// </summary>
        public bool CheckExpire()
        {
            bool res = Priv.Execution.Environment;
            Priv.Dispaccio.Instance.ExpireCheckResult = EnumExpireCheckResult.NotChecked;

            if (PING())
            {
                res = CheckExpireOnline();
            }
            else
            {
                res = CheckExpireOffline();
            }

            return res;
        }

        /// <summary>
        /// Warns when 30 or fewer days remain before Scadenza. Online days are counted from the
        /// stored LastOnlineDate; if that is null, the exception is swallowed and the value stays
        /// 365. Offline days are counted from today's UTC date. Both are clamped at 0, and the
        /// online count wins whenever it is 30 or less.
        /// </summary>
        public void CheckExpireWarning()
        {
            if (!Priv.Dispaccio.Instance.DistributionInUse.EnableExpireWarning) return;

            int OnlineRemainingDays = 365; //default value prevents notification shown below
            DateTime OfflineDate = DateTime.UtcNow.Date;
            DateTime ExpireDate = Priv.Execution.Scadenza.Date;

            try
            {
                OnlineRemainingDays = (int)(ExpireDate - Priv.Dispaccio.Instance.UserProfileSettingsInUse.LastOnlineDate.Value.Date).TotalDays;
            }
            catch (Exception)
            {
            }

            int OfflineRemainingDays = (int)(ExpireDate - OfflineDate).TotalDays;
            if (OfflineRemainingDays < 0) { OfflineRemainingDays = 0; }
            if (OnlineRemainingDays < 0) { OnlineRemainingDays = 0; }

            var RemainingDays = int.MaxValue;
            var WarningTriggeredBy = string.Empty;
            // For example, with no stored online date and expiry 10 days after today's UTC date,
            // online stays at 365, offline is 10, and the warning shows 10 with the trigger
            // "Offline".
            if (OnlineRemainingDays <= 30)
            {
                RemainingDays = OnlineRemainingDays;
                if (!string.IsNullOrEmpty(WarningTriggeredBy)) WarningTriggeredBy += ",";
                WarningTriggeredBy += "Online";
            }
            else if (OfflineRemainingDays <= 30)
            {
                RemainingDays = OfflineRemainingDays;
                if (!string.IsNullOrEmpty(WarningTriggeredBy)) WarningTriggeredBy += ",";
                WarningTriggeredBy += "Offline";
            }

            if (RemainingDays <= 30)
            {
                // The dialog, in mode 2 with #1 replaced by the day count, appears on every call
                // inside the window. The Sentry event is sent only once per MajorMinorPatch,
                // tracked through LastVerNotifiedExpire.
                Priv.Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Priv.Dispaccio.Instance.GetTranslation("txt_539").Replace("#1", RemainingDays.ToString()), 2); //Software expire in 30 giorni
                //Notifico l'evento una volta per versione
                if (string.IsNullOrEmpty(Priv.Dispaccio.Instance.UserProfileSettingsInUse.LastVerNotifiedExpire) || Priv.Dispaccio.Instance.UserProfileSettingsInUse.LastVerNotifiedExpire != Priv.Dispaccio.Instance.VersionSW.MajorMinorPatch)
                {
                    Priv.Dispaccio.Instance.UserProfileSettingsInUse.LastVerNotifiedExpire = Priv.Dispaccio.Instance.VersionSW.MajorMinorPatch;
                    Sentry.SentrySdk.CaptureMessage("Software expire warning", scope =>
                    {
                        scope.SetTag("log.type", "expire.warning");
                        scope.Contexts["expire.warning"] = new
                        {
                            softwareExpire = ExpireDate,
                            onlineDate = Priv.Dispaccio.Instance.UserProfileSettingsInUse.LastOnlineDate?.Date,
                            offlineDate = OfflineDate,
                            remainingDays = RemainingDays,
                            onlineRemainingDays = OnlineRemainingDays,
                            offlineRemainingDays = OfflineRemainingDays,
                            warningTriggeredBy = WarningTriggeredBy
                        };
                    }, Sentry.SentryLevel.Info);
                }
            }
        }

        /// <summary>
        /// Considero che il SW sia scaduto se e solo se:
        /// la data online è disponibile
        /// la data online è >= della scadenza
        /// Se la data online non è disponibile si usa il controllo offline
        /// </summary>
        private bool CheckExpireOnline()
        {
            // A server date is stored as LastOnlineDate, which CheckExpireOffline and
            // CheckExpireWarning read later. With no server date, the offline check decides
            // instead.
            DateTime? OnlineDate = GetOnlineDate();
            if (OnlineDate.HasValue)
            {
                Priv.Dispaccio.Instance.UserProfileSettingsInUse.LastOnlineDate = OnlineDate;
                Priv.Dispaccio.Instance.ExpireCheckResult = EnumExpireCheckResult.OnlineDate;
            }
            else
            {
                return CheckExpireOffline();
            }

            var now = OnlineDate;
            var _expire = (DateTime?)Priv.Execution.Scadenza;
            if (!now.HasValue || !_expire.HasValue)
            {
                return false;
            }
            else
            {
                // Counts as expired when the server time is at or past Scadenza, so an exactly
                // equal instant is already expired.
                return now.Value >= _expire.Value;
            }
        }


        /// <summary>
        /// Considero che il SW sia scaduto se:
        /// LastOnlineDate è valorizzato
        /// LastOnlineDate supera di almeno 7 giorni la data del PC
        /// altrimenti vale l'esito di Execution.Environment
        /// </summary>
        private bool CheckExpireOffline()
        {
            if (Priv.Dispaccio.Instance.UserProfileSettingsInUse.LastOnlineDate != null)
            {
                // Both values are reduced to dates before subtracting. If the stored online date
                // is 10 days after the PC's UTC date, diff is 10, which counts as TimeTravel and
                // is treated as expired. A gap of 5 falls through to Environment.
                var diff = (int)(Priv.Dispaccio.Instance.UserProfileSettingsInUse.LastOnlineDate.Value.Date - DateTime.UtcNow.Date).TotalDays;
                if (diff >= 7)
                {
                    Priv.Dispaccio.Instance.ExpireCheckResult = EnumExpireCheckResult.TimeTravel;
                    return true;
                }

            }
            Priv.Dispaccio.Instance.ExpireCheckResult = EnumExpireCheckResult.OfflineDate;
            return Priv.Execution.Environment;
        }

        /// <summary>
        /// Wrapper to send logging mail
        /// </summary>
        public void SendEmail(string messageSubject = null, string messageBody = null, string[] attachmentFiles = null, string additionalRecipients = null)
        {
            // Sends nothing unless the distribution enables email and SendCrashReport equals 2.
            if (!Priv.Dispaccio.Instance.DistributionInUse.EnableEmail || Priv.Dispaccio.Instance.UserProfileSettingsInUse.SendCrashReport != 2) return;

            try
            {
                // The sender and the main recipient are the same fixed report mailbox.
                var from = new MailAddress("report.sw@reports.example", "Report SW");
                var to = new MailAddress("report.sw@reports.example", "Report SW");
                using (MailMessage message = new MailMessage(from, to))
                {
                    if (additionalRecipients != null)
                    {
                        // MailAddressCollection.Add parses the string, so several comma-separated
                        // addresses can be passed at once.
                        message.To.Add(additionalRecipients);
                    }

                    if (string.IsNullOrEmpty(messageSubject))
                    {
                        // The default subject joins the distribution code, the PC code and the
                        // SemVer. A missing view model or status yields an empty PC code through
                        // the null-conditional chain.
                        messageSubject = $"Report SW {Priv.Dispaccio.Instance.DistributionInUse.CodDistribution}{Priv.Dispaccio.Instance.ViewModelOneInstance?.ApplicationStatus?.PCCode} [{Priv.Dispaccio.Instance.VersionSW.SemVer}]";
                    }

                    message.Subject = messageSubject;

                    if (string.IsNullOrEmpty(messageBody))
                    {
                        var cultureInfo = System.Globalization.CultureInfo.CurrentCulture;
                        var culture = cultureInfo.EnglishName;
                        var hostname = System.Net.Dns.GetHostName();

                        // With no body given, a diagnostic text is built from the UTC send time,
                        // the distribution code, the PC code, version SHAs, the host name and the
                        // English culture name.
                        messageBody = "Attenzione, nessun corpo messaggio fornito." + Environment.NewLine +
                            "Mail spedita il " + DateTime.UtcNow.ToString("u") + Environment.NewLine +
                            "Con distribuzione " + Priv.Dispaccio.Instance.DistributionInUse.CodDistribution + Environment.NewLine +
                            "Dal PC " + Priv.Dispaccio.Instance.ViewModelOneInstance?.ApplicationStatus?.PCCode + Environment.NewLine +
                            "Versione SW (SHA): " + Priv.Dispaccio.Instance.VersionSW.SemVer + " (" + Priv.Dispaccio.Instance.VersionSW.CommitSha + ")" + Environment.NewLine +
                            "Versione DLL (SHA): " + Priv.Dispaccio.Instance.VersionAutrDll.CommitSha + " (" + Priv.Dispaccio.Instance.VersionAutrDll.CommitSha + ")" + Environment.NewLine +
                            "Hostname PC: " + hostname + Environment.NewLine +
                            "Lingua (Cultura) del PC: " + culture;
                    }
                    message.Body = messageBody;

                    // Treats the body as HTML only if it contains a matching open and close tag on
                    // one line. "<b>x</b>" matches, while "a < b" does not. Without Singleline
                    // mode, a pair split across lines is not detected.
                    var isHtml = new Regex(@"<\s*([^ >]+)[^>]*>.*?<\s*/\s*\1\s*>").IsMatch(messageBody);
                    message.IsBodyHtml = isHtml;

                    if (attachmentFiles != null)
                    {
                        for (int i = 0; i < attachmentFiles.Count(); i++)
                        {
                            // Attachment paths that do not exist are skipped without any error.
                            if (System.IO.File.Exists(attachmentFiles[i]))
                            {
                                message.Attachments.Add(new Attachment(attachmentFiles[i]));
                            }
                        }
                    }
                    // Sends over SMTP on port 587 with SSL. The password is an API key read from
                    // an environment variable, and the timeout is 2000 ms.
                    var smtp = new SmtpClient
                    {
                        Port = 587,
                        Host = "smtp.sendgrid.net",
                        EnableSsl = true,
                        UseDefaultCredentials = false,
                        Credentials = new System.Net.NetworkCredential("apikey", Environment.GetEnvironmentVariable("Autr:SendGrid:Apikey")),
                        DeliveryMethod = SmtpDeliveryMethod.Network,
                        Timeout = 2000
                    };
                    using (smtp)
                    {
                        smtp.SendCompleted += (s, e) =>
                        {
                            message.Dispose();
                            smtp.Dispose();
                        };
                        // Send blocks until the message is delivered or fails. Any exception from
                        // building or sending the mail is logged by the catch below and never
                        // rethrown to the caller.
                        smtp.Send(message);
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs the inner exception, message, stack trace and source, each quoted on its
                // own indented line.
                Priv.Dispaccio.Instance.WriteErr($"La trasmissione della mail ha riscontrato un'errore:\n\t\"{ex.InnerException}\"\n\t\"{ex.Message}\"\n\t\"{ex.StackTrace}\"\n\t\"{ex.Source}\"");
            }
        }

        /// <summary>
        /// Restituisce la data attuale da internet (non fidarsi del pc in uso)  
        /// </summary>
        public DateTime? GetOnlineDate()
        {
            // Reads the current UTC time from the NIST daytime service on TCP port 13 rather than
            // from the PC clock. Any connection, read or parse failure returns null, which sends
            // CheckExpireOnline to the offline check.
            DateTime? tServer = null;

            try
            {
                using var client = new TcpClient("time.nist.gov", 13);
                client.ReceiveTimeout = 1000;
                client.SendTimeout = 1000;
                using var streamReader = new System.IO.StreamReader(client.GetStream());
                // ReadToEnd waits until the server closes the connection, bounded by the 1000 ms
                // receive timeout.
                var response = streamReader.ReadToEnd();

                if (response.Length < 17)
                {
                    return null;
                }

                // Takes the 17 characters from index 7 and parses them as yy-MM-dd HH:mm:ss in
                // UTC. A response of 17 to 23 characters passes the length check but makes
                // Substring throw, and the catch then returns null.
                var utcDateTimeString = response.Substring(7, 17);
                tServer = DateTime.ParseExact(utcDateTimeString, "yy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AdjustToUniversal | System.Globalization.DateTimeStyles.AssumeUniversal);
            }
            catch
            {
                return null;
            }
            return tServer;
        }
    }
}
