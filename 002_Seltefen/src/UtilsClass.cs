/*
 * Holds the file extensions and descriptions the application uses, and a logger that writes
 * timestamped text or byte-message lines to the file at Priv.Dispaccio.Instance.Folders.FileLog.
 * Logging opens that file when constructed, first renaming any previous log after its last write
 * time, and keeps a single StreamWriter in WritefileStr. Each WriteLog overload writes an optional
 * header line and then a line made of the tick padded to 16 digits plus the payload. Both lines
 * pass through Common.Shared.CriptCom.CriptMsg when Priv.Execution.Ver is false. Write failures
 * are swallowed and answered by CreateLogFile, which recreates the file unless IsDisposing is set.
 */
using System;
using System.IO;
using System.Text;

namespace Seltefen
{
    /// <summary>
    /// Each extension string is paired with a description field of the same prefix.
    /// ConfigurationGiottoDesc and GiottoCfgDesc carry the same text, so only the extension tells
    /// those two apart.
    /// </summary>
    public static class SELTEFENFileExtension
    {
        //estesione file del logger, view sorgenti
        public static string ConfigurationGiottoExt = ".gto";
        public static string ConfigurationGiottoDesc = "Configuration Giotto";
        //estesione file dei parametri, view della applicazione sorgenti
        public static string ConfigurationExt = ".acx";
        public static string ConfigurationDesc = "Configuration";
        //estesione file del simulatore, view sorgenti
        public static string SimulatorExt = ".sim";
        public static string SimulatorDesc = "Simulator";
        //estesione file del simulatore editor logger, view sorgenti
        public static string SimulatorEditorExt = ".sel";
        public static string SimulatorEditorDesc = "Simulator Editor Logger";
        //estesione file delle impostazioni settaggi
        public static string UserSettingsExt = ".aus";
        public static string UserSettingsDesc = "User Settings";
        //estesione file del logger, view sorgenti
        public static string LoggerExt = ".log";
        public static string LoggerDesc = "Logger";
        //estesione file del logger, vecchia
        public static string LoggerExtOld = ".zlx";
        public static string LoggerDescOld = "Logger (OLD)";
        //estesione file impostazioni del logger, vecchia
        public static string LoggerSettingsExt = ".zls";
        public static string LoggerSettingsDesc = "Logger Settings";
        //estesione file del export logger, view sorgenti
        public static string LoggerExportExt = ".csv";
        public static string LoggerExportDesc = "Logger Export";
        //estesione file dei license, view della applicazione sorgenti
        public static string LicenseExt = ".lic";
        public static string LicenseDesc = "License";
        //configurazione giotto per utilizzo in giotto tool
        public static string GiottoCfgExt = ".gtx";
        public static string GiottoCfgDesc = "Configuration Giotto";
    }

    public class Logging : IDisposable
    {
        /// <summary>
        /// Flushes and closes the writer, swallowing any error, but leaves the field set. A later
        /// write then fails on the closed writer, and its catch calls CreateLogFile, which opens a
        /// fresh file unless IsDisposing is set.
        /// </summary>
        public void Dispose()
        {
            if (WritefileStr != null)
            {
                try
                {
                    WritefileStr.Flush();
                    WritefileStr.Close();
                }
                catch { }
            }
        }

        public Logging()
        {
            CreateLogFile();
        }

        private void CreateLogFile()
        {
            // Returns before touching the current writer, so during shutdown an open writer stays
            // open and a null one stays null.
            if (Priv.Dispaccio.Instance.IsDisposing)
            {
                return;
            }

            //si prova a liberare le risorse
            try
            {
                // The old writer is released first, so this writer no longer holds the file open
                // when it is renamed below.
                if (WritefileStr != null)
                {
                    WritefileStr.Flush();
                    WritefileStr.Close();
                    WritefileStr.Dispose();
                    WritefileStr = null;
                }
            }
            catch { }
            try
            {
                //si prova a rinominare il vecchio file
                FileInfo fi = new FileInfo(Priv.Dispaccio.Instance.Folders.FileLog);
                if (fi.Exists == true)
                {
                    // The archive name follows rxtx_yyyyMMdd_HHmmss.txt, built from the file's
                    // last write time with zero-padded fields, and it replaces the text rxtx.txt
                    // in FileLog. If that name already exists, MoveTo throws and the catch
                    // swallows it. The old file is then overwritten by the writer opened below.
                    string renfilename = "rxtx_" + fi.LastWriteTime.Year.ToString()
                         + fi.LastWriteTime.Month.ToString("00")
                         + fi.LastWriteTime.Day.ToString("00") + "_"
                         + fi.LastWriteTime.Hour.ToString("00")
                         + fi.LastWriteTime.Minute.ToString("00")
                         + fi.LastWriteTime.Second.ToString("00") + ".txt";
                    //rinomina il vecchio file
                    fi.MoveTo(Priv.Dispaccio.Instance.Folders.FileLog.Replace("rxtx.txt", renfilename));
                }
                fi = null;
            }
            catch { }

            //apre il file di log
            try
            {
                // Append false truncates any file still present, and AutoFlush together with the
                // explicit Flush calls pushes each line out at once. If opening fails,
                // WritefileStr stays null and the next write retries through CreateLogFile.
                WritefileStr = new StreamWriter(Priv.Dispaccio.Instance.Folders.FileLog, false, Encoding.GetEncoding("iso-8859-15"));
                WritefileStr.AutoFlush = true;
            }
            catch (Exception)
            {
            }
        }

        public virtual void WriteLog(string header, string timerTick, string txt)
        {
            try
            {
                // timerTick is left-padded with zeros to PadLeftTime characters, so "1234" becomes
                // "0000000000001234"; a longer tick is kept whole.
                string linea = timerTick.ToString().PadLeft(PadLeftTime, '0') + " " + txt;

                if (Priv.Execution.Ver == false)
                {
                    // The header is transformed before the empty check, so that check sees the
                    // transformed text.
                    header = Common.Shared.CriptCom.CriptMsg(header);
                    linea = Common.Shared.CriptCom.CriptMsg(linea);
                }

                if (header != string.Empty)
                {
                    WritefileStr.WriteLine(header);
                }

                WritefileStr.WriteLine(linea);
                WritefileStr.Flush();
            }
            catch
            {
                // The failed line is not written again; the call only reopens the file for later
                // writes.
                CreateLogFile();
            }
        }

        public virtual void WriteLog(string header, string timerTick, ref byte[] myMsg, bool ConvHex, bool WriteTag)
        {
            try
            {
                //verifica se il comando è di quelli di controllo o parametro e aggiugne nel file il nome se è stato trovato
                string nameCmd = "";
                // Messages of three bytes or fewer skip the command-name lookup.
                if (myMsg.Length > 3)
                {
                    //calcola il codice comando
                    string cmc = myMsg[3].ToString("X2");
                    // Byte 3 becomes two uppercase hex digits, so 0x1A gives "1A". The first
                    // CommandList entry with that CommandCode supplies the name.
                    Models.Command cmd = Priv.Dispaccio.Instance.CommandList.Find(delegate (Models.Command x) { return x.CommandCode == cmc; });
                    if (cmd != null)
                    {
                        nameCmd = cmd.Name;
                    }
                }

                // The name line is written only when a command matched, WriteTag is true and a
                // writer exists. It comes before the header and message written by the delegated
                // call.
                if (nameCmd != "")
                {
                    //scrive le informazioni sul caricamento del parametro
                    if (WriteTag == true && WritefileStr != null)
                    {
                        if (Priv.Execution.Ver == false)
                        {
                            nameCmd = Common.Shared.CriptCom.CriptMsg(nameCmd);
                        }

                        WritefileStr.WriteLine(nameCmd);
                        WritefileStr.Flush();
                    }
                }

                //visualizza il comando nel log
                WriteLog(header, timerTick, ref myMsg, ConvHex);
            }
            catch
            {
                // A null myMsg throws at the Length check and ends here, so nothing is logged for
                // that call.
                CreateLogFile();
            }
        }

        public virtual void WriteLog(string header, string timerTick, ref byte[] myMsg)
        {
            try
            {
                // Writes only when a writer is present outside shutdown. Otherwise it calls
                // CreateLogFile, which returns at once while IsDisposing is set.
                if (WritefileStr != null && Priv.Dispaccio.Instance.IsDisposing == false)
                {
                    // Hex without separators, so bytes 0x0A 0xFF give "0AFF". The literal 16
                    // equals PadLeftTime.
                    string linea = BitConverter.ToString(myMsg).Replace("-", string.Empty);
                    string line = timerTick.ToString().PadLeft(16, '0') + " " + linea;

                    if (Priv.Execution.Ver == false)
                    {
                        header = Common.Shared.CriptCom.CriptMsg(header);
                        line = Common.Shared.CriptCom.CriptMsg(line);
                    }

                    if (header != string.Empty)
                    {
                        WritefileStr.WriteLine(header);
                    }

                    WritefileStr.WriteLine(line);
                    WritefileStr.Flush();
                }
                else
                {
                    CreateLogFile();
                }
            }
            catch
            {
                CreateLogFile();
            }
        }

        public virtual void WriteLog(string header, string timerTick, ref byte[] myMsg, bool ConvHex )
        {
            try
            {
                // True delegates to the hex overload. False decodes the bytes as ASCII, where any
                // byte above 0x7F becomes '?'.
                if (ConvHex == true)
                {
                    WriteLog(header, timerTick, ref myMsg);
                }
                else
                {
                    string linea = Encoding.ASCII.GetString(myMsg);
                    string line = timerTick.ToString().PadLeft(16, '0') + " " + linea;

                    if (Priv.Execution.Ver == false)
                    {
                        header = Common.Shared.CriptCom.CriptMsg(header);
                        line = Common.Shared.CriptCom.CriptMsg(line);
                    }

                    // This branch does not check WritefileStr first, so a null writer throws into
                    // the catch, which calls CreateLogFile.
                    if (header != string.Empty)
                    {
                        WritefileStr.WriteLine(header);
                    }

                    WritefileStr.WriteLine(line);
                    WritefileStr.Flush();
                }
            }
            catch
            {
                CreateLogFile();
            }
        }

        /// <summary>
        /// Tick width used by the text overload; the byte overloads use the same 16 written
        /// literally.
        /// </summary>
        private const int PadLeftTime = 16;
        /// <summary>
        /// The single writer, replaced by each CreateLogFile call and closed by Dispose.
        /// </summary>
        private StreamWriter WritefileStr;
    }

    public class TimerApi
    {
    }
}
