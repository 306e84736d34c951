/*
 * Writes timestamped communication traces to the file at Dispaccio.Instance.Folders.FileLog. The
 * constructor calls CreateLogFile, which renames any existing file after its last-write time and
 * opens a fresh ISO-8859-15 writer. Each WriteLog overload catches every exception and calls
 * CreateLogFile again, so a failed write drops that line and rotates the log. Lines go through
 * CriptCom unless Execution.Ver is set. The byte-array overloads chain: the tagged one writes the
 * command name, then the ConvHex one picks hex or ASCII text.
 */
using System;
using System.IO;
using System.Text;
using Seltefen.Priv;

namespace Seltefen
{
    //Questa classe gestisce la scrittura del file di log "Rxtx.Txt"
    //I valori inseriti vengono criptati dalla classe CriptCom
    public class Logging : IDisposable
    {
        /// <summary>
        /// Null until CreateLogFile opens it, and it stays null if the open fails; the next write
        /// then throws and triggers another CreateLogFile.
        /// </summary>
        private StreamWriter WritefileStr;
        //Dichiarazione del metodo IDisposable
        public void Dispose()
        {
            //Controlliamo se il file è istanziato
            if (WritefileStr != null)
            {
                // Errors on flush or close are swallowed so Dispose never throws.
                try
                {
                    //La classe è gestita...quindi liberiamo le risorse
                    //Chiudiamo il file e liberiamo tutte le risorse.
                    WritefileStr.Flush();
                    WritefileStr.Close();
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// Width to which timerTick is zero-padded; for example "1234" becomes "0000000000001234".
        /// </summary>
        private int PadLeftTime = 16;
        private CriptCom crpt = new CriptCom(true); //Si istanzia la classe di criptaggio

        public Logging()
        {
            CreateLogFile();
        }

        private void CreateLogFile()
        {
            // While the dispatcher is shutting down, no file work happens and the current writer
            // is left as it was.
            if (Dispaccio.Instance.IsDisposing)
                return;


            try
            {
                // The previous writer is closed first so the file can be renamed below.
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
                //Rename the existing log file with its timestamp as a backup.
                FileInfo f = new FileInfo(Dispaccio.Instance.Folders.FileLog);
                if (f.Exists)
                {
                    // Builds the name as rxtx_ followed by yyyyMMdd_HHmmss from the file's
                    // last-write time.
                    string newName = "rxtx_" + f.LastWriteTime.Year.ToString() + f.LastWriteTime.Month.ToString("00") + f.LastWriteTime.Day.ToString("00") + "_" + f.LastWriteTime.Hour.ToString("00") + f.LastWriteTime.Minute.ToString("00") + f.LastWriteTime.Second.ToString("00") + ".txt";
                    // The target path comes from replacing the exact lowercase text "rxtx.txt" in
                    // FileLog. A failed rename is ignored, and the writer below then overwrites
                    // the old file.
                    f.MoveTo(Dispaccio.Instance.Folders.FileLog.Replace("rxtx.txt", newName));
                }
                f = null;
            }
            catch { }

            try
            {
                // append false truncates the file, and AutoFlush pushes each WriteLine to disk.
                WritefileStr = new StreamWriter(Dispaccio.Instance.Folders.FileLog, false, Encoding.GetEncoding("iso-8859-15"));
                WritefileStr.AutoFlush = true;
            }
            catch (Exception)
            {
            }
        }

        //Questo metodo scrive un nuovo valore nel file di log, dopo averlo criptato
        public virtual void WriteLog(string header, string timerTick, string txt)
        {
            try
            {
                // Line layout is the padded tick, a space, then the text.
                string strI = timerTick.ToString().PadLeft(PadLeftTime, '0') + " " + txt;
                //txt è la stringa da criptare
                if (!Execution.Ver)
                {
                    header = crpt.CriptMsg(header);
                    strI = crpt.CriptMsg(strI);
                }

                // The check runs after any encryption, so the header line is skipped only when
                // that result is empty.
                if (header != string.Empty)
                    WritefileStr.WriteLine(header);
                WritefileStr.WriteLine(strI);
                WritefileStr.Flush();
            }
            catch
            {
                // A null writer or any I/O error lands here; the log is recreated and this entry
                // is lost.
                CreateLogFile();
            }
        }

        //Metodo che scrive un nuovo valore all'interno del file di log
        public virtual void WriteLog(string header, string timerTick, ref byte[] myMsg, bool ConvHex, bool WriteTag)
        {
            try
            {
                string s = string.Empty;
                // Byte 3 is the command position (ConstComm.POS_CMD). It is formatted as two
                // uppercase hex digits, for example 0x1A gives "1A", and matched against
                // CommandCode.
                if (myMsg.Length > 3)
                {
                    string cmc = myMsg[3].ToString("X2");
                    Models.Command Com = Dispaccio.Instance.CommandList.Find(x => x.CommandCode == cmc);
                    if (Com != null)
                        s = Com.Name;
                }
                // The command name line is written only when WriteTag is true and a writer exists;
                // the message itself always continues through the ConvHex overload.
                if (s != string.Empty)
                    if ((WriteTag == true) && (WritefileStr != null))
                    {
                        if (!Execution.Ver)
                            s = crpt.CriptMsg(s);
                        WritefileStr.WriteLine(s);
                        WritefileStr.Flush();
                    }

                WriteLog(header, timerTick, ref myMsg, ConvHex);
            }
            catch
            {
                CreateLogFile();
            }
        }

        public virtual void WriteLog(string header, string timerTick, ref byte[] myMsg)
        {
            try
            {
                // Only this overload checks for a null writer or shutdown before writing;
                // otherwise it recreates the log, which does nothing during shutdown.
                if ((WritefileStr != null) && (!Dispaccio.Instance.IsDisposing))
                {
                    // Hex dump without separators, for example {0x41, 0x02} gives "4102".
                    string s = BitConverter.ToString(myMsg).Replace("-", string.Empty);

                    string strI = timerTick.ToString().PadLeft(PadLeftTime, '0') + " " + s;

                    if (!Execution.Ver)
                    {
                        header = crpt.CriptMsg(header);
                        strI = crpt.CriptMsg(strI);
                    }

                    if (header != string.Empty)
                        WritefileStr.WriteLine(header);
                    WritefileStr.WriteLine(strI);
                    WritefileStr.Flush();
                }
                else
                    CreateLogFile();
            }
            catch
            {
                CreateLogFile();
            }
        }

        public virtual void WriteLog(string header, string timerTick, ref byte[] myMsg, bool ConvHex)
        {
            try
            {
                if (ConvHex)
                    WriteLog(header, timerTick, ref myMsg);
                else
                {
                    // ASCII decoding turns bytes above 0x7F into '?'.
                    string strI = timerTick.ToString().PadLeft(PadLeftTime, '0') + " " + System.Text.Encoding.ASCII.GetString(myMsg);
                    if (!Execution.Ver)
                    {
                        header = crpt.CriptMsg(header);
                        strI = crpt.CriptMsg(strI);
                    }

                    if (header != string.Empty)
                        WritefileStr.WriteLine(header);
                    WritefileStr.WriteLine(strI);
                    WritefileStr.Flush();
                }
            }
            catch
            {
                CreateLogFile();
            }
        }
    }
}
