/*
 * Holds operations of the shared helper that write unit parameters and build firmware data.
 * Parameter writes go through the shared Plist: values are queued with Add and sent with Execute,
 * as WriteInfoFile and SetKey_Official do, while Create_VBat only queues them. Firmware import
 * reads a text file of S2 records and takes the hardware id from FirmManager's firmware in use or
 * mask read, which CanLoadOffline sets. The newest firmware for that hardware supplies the memory
 * ranges. FrmwByteFromString then builds the byte image, and FrmwGetInfoString supplies the text
 * from which version, date and description are cut.
 */
using Seltefen.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows;

namespace Seltefen.Common
{
    public partial class Shared
    {
        /// <summary>
        /// Writes the file name and note held in ApplicationStatus into the unit, one character per
        /// numbered parameter, and sends both fields in a single Execute.
        /// </summary>
        public void WriteInfoFile()
        {
            // Lengths of the name and note fields. They count one for every numbered BIF_
            // parameter the unit defines.
            int NumberOfCharater = 0;
            int NumberOfCharaterNote = 0;

            // IsSkippingInstallerData stays true for the whole write and is cleared only after
            // Execute returns.
            Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsSkippingInstallerData = true;

            //parametri per le parti variabili di lunghezza diversa
            //Cerco i parametri string del file inf
            for (int i = 0; i < 255; i++)
            {
                // Names are the prefix plus a two-digit index, so index 7 gives BIF_NOME_FILE_07.
                // Counting stops at the first index with no existing parameter, so a gap ends the
                // field, and at most 255 are counted.
                string s = ParametersNameList.BIF_NOME_FILE_.ToString() + i.ToString("00");
                var tt = Priv.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(s);
                if (tt == null || !tt.Exist)
                {
                    break;
                }
                NumberOfCharater++;
            }

            //Cerco i parametri string del file inf - note
            for (int i = 0; i < 255; i++)
            {
                // Same count for the note field, done independently of the name count.
                string s = ParametersNameList.BIF_NOTE_FILE_.ToString() + i.ToString("00");
                var tt = Priv.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(s);
                if (tt == null || !tt.Exist)
                {
                    break;
                }
                NumberOfCharaterNote++;
            }


            //Inizio a scrivere i parametri sulla centralina
            //parametri per le parti variabili di lunghezza diversa (NomeFile)
            byte[] Lettere = RenraRel.StringToByteArray(Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.FileNameIntoECU);
            // The text is cut to the parameter count or padded with byte 32, a space. With 4
            // parameters and the name AB, indices 00 to 03 get A, B, space, space.
            for (int i = 0; i < NumberOfCharater; i++)
            {
                if (Lettere.Length > i)

                    Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.BIF_NOME_FILE_.ToString() + i.ToString("00"), Lettere[i]);
                else
                    Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.BIF_NOME_FILE_.ToString() + i.ToString("00"), (byte)32);
            }

            //parametri per le parti variabili di lunghezza diversa (Note)
            Lettere = RenraRel.StringToByteArray(Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.FileManagerNote);
            for (int i = 0; i < NumberOfCharaterNote; i++)
            {
                if (Lettere.Length > i)

                    Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.BIF_NOTE_FILE_.ToString() + i.ToString("00"), Lettere[i]);
                else
                    Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.BIF_NOTE_FILE_.ToString() + i.ToString("00"), (byte)32);
            }

            // Sends every name and note value queued above in one call.
            Priv.Dispaccio.Instance.Plist.Execute(false, true, true);

            Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsSkippingInstallerData = false;
        }
        /// <summary>
        /// Stamps the configuration type, the key chip id and today's date into the NOMEFILE
        /// parameters. This happens only when a key is present, or Ver is set and the distribution
        /// has a non-empty HKSerial, and also only when confType differs from the value NOMEFILE01
        /// already holds.
        /// </summary>
        public void SetKey_Official(int confType)
        {
            if (Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.KeyPresent
                || (Priv.Execution.Ver && Priv.Dispaccio.Instance.DistributionInUse.HKSerial != string.Empty))
            {
                if (confType != RenraRel.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.NOMEFILE01.Value))
                {
                    // KeyChipID is a hex string. Its first four bytes are written in reverse
                    // order, byte 3 into NOMEFILE02 down to byte 0 into NOMEFILE05, so at least
                    // four bytes are needed.
                    byte[] FileIntoECU = RenraRel.StringHexToArrByte(Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.KeyChipID);
                    Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.NOMEFILE01.ToString(), confType);

                    if (FileIntoECU != null)
                    {
                        Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.NOMEFILE02.ToString(), FileIntoECU[3]);
                        Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.NOMEFILE03.ToString(), FileIntoECU[2]);
                        Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.NOMEFILE04.ToString(), FileIntoECU[1]);
                        Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.NOMEFILE05.ToString(), FileIntoECU[0]);
                    }
                    else
                    {
                        // Without a chip id the four slots are written as zero.
                        Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.NOMEFILE02.ToString(), 0);
                        Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.NOMEFILE03.ToString(), 0);
                        Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.NOMEFILE04.ToString(), 0);
                        Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.NOMEFILE05.ToString(), 0);
                    }
                    // The date goes in as day, month and the year minus 2000, giving a two-digit
                    // value for years below 2100.
                    Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.NOMEFILE06.ToString(), DateTime.Now.Day);
                    Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.NOMEFILE07.ToString(), DateTime.Now.Month);
                    Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.NOMEFILE08.ToString(), DateTime.Now.Year - 2000);
                    // Sends the eight values queued since the confType check.
                    Priv.Dispaccio.Instance.Plist.Execute(false, false);

                    // The title refresh runs on a separate thread after a two-second sleep, so
                    // this method returns without waiting for it.
                    Thread ScrivoTitoloFinestra = new Thread(
                            () =>
                            {
                                Thread.Sleep(2000);
                                Priv.Dispaccio.Instance.CommonUseIntance.SetMainWindowTitle();
                            }
                            );
                    ScrivoTitoloFinestra.Start();
                }
            }
        }
        /// <summary>
        /// Requests a pressure reading, then calls SetLimit on 27 adaptivity boxes: nine each in
        /// the BEN, GAS and RIS groups, indices 0 to 8.
        /// </summary>
        public void SetAdatBoxLimit()
        {
            // The pressure request is issued before any SetLimit call.
            Priv.Dispaccio.Instance.CommonUseIntance.RequestPressureReading();

            Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYBENBOX_0.SetLimit();
            Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYBENBOX_1.SetLimit();
            Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYBENBOX_2.SetLimit();
            Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYBENBOX_3.SetLimit();
            Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYBENBOX_4.SetLimit();
            Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYBENBOX_5.SetLimit();
            Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYBENBOX_6.SetLimit();
            Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYBENBOX_7.SetLimit();
            Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYBENBOX_8.SetLimit();

            Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYGASBOX_0.SetLimit();
            Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYGASBOX_1.SetLimit();
            Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYGASBOX_2.SetLimit();
            Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYGASBOX_3.SetLimit();
            Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYGASBOX_4.SetLimit();
            Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYGASBOX_5.SetLimit();
            Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYGASBOX_6.SetLimit();
            Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYGASBOX_7.SetLimit();
            Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYGASBOX_8.SetLimit();

            Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYRISBOX_0.SetLimit();
            Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYRISBOX_1.SetLimit();
            Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYRISBOX_2.SetLimit();
            Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYRISBOX_3.SetLimit();
            Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYRISBOX_4.SetLimit();
            Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYRISBOX_5.SetLimit();
            Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYRISBOX_6.SetLimit();
            Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYRISBOX_7.SetLimit();
            Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYRISBOX_8.SetLimit();
        }
        /// <summary>
        /// Adds a column named after tx, with dots turned into spaces and outer blanks trimmed, and
        /// appends hyphens until the name is unique in dt.
        /// </summary>
        public void AddColumn(ref DataTable dt, string tx, Type t)
        {
            tx = tx.Replace(".", " ");
            tx = tx.Trim();

            // Each hit appends one hyphen and restarts the scan from the first column. If Temp and
            // Temp- both exist, Temp. becomes Temp, then Temp-, then Temp--.
            bool FindOne = true;
            while (FindOne)
            {
                FindOne = false;
                for (int i = 0; i < dt.Columns.Count; i++)
                {
                    if (dt.Columns[i].ColumnName == tx)
                    {
                        tx += "-";
                        FindOne = true;
                        break;
                    }
                }
            }
            dt.Columns.Add(tx, t);
        }
        /// <summary>
        /// Matches the firmware code and mask code read from a file against the loaded lists. When
        /// both match, it stores them as FirmManager's firmware in use and mask read and returns
        /// true. Otherwise it shows the txt_240 alert and returns false.
        /// </summary>
        public bool CanLoadOffline()
        {
            // FirstOrDefault keeps the first list entry with the code, so later duplicates are
            // ignored.
            Firmware fw = Priv.Dispaccio.Instance.FirmwarerList.FirstOrDefault(x => x.CodFirmware == Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.FirmwareCodeFromFile);
            Masking mask = Priv.Dispaccio.Instance.MaskingList.FirstOrDefault(x => x.TextCode == Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.MaskTextCodeFromFile);
            // When no mask matches exactly, users at Fentalia level or above may fall back to any
            // mask sharing the first 7 characters of the code read from file.
            if (mask == null && Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnumUserLevel.Fentalia)
            {
                string MasterMask = Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.MaskTextCodeFromFile.Substring(0, 7);
                // The prefix fallback also takes the first match in list order.
                mask = Priv.Dispaccio.Instance.MaskingList.FirstOrDefault(x => x.TextCode.StartsWith(MasterMask));
            }
            // Both must be found; neither is stored when only one of them matched.
            if (mask != null && fw != null)
            {
                Priv.Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse = fw;
                Priv.Dispaccio.Instance.ViewModelOneInstance.FirmManager.MaskRead = mask;
                return true;
            }
            Priv.Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Priv.Dispaccio.Instance.GetTranslation("txt_240"), true);
            return false;
        }
        /// <summary>
        /// Builds a byte image from S2 records. MemToWrt sets the span of the image and the areas
        /// that may be written, and MemToExcl lists areas to skip. Range lines take the form
        /// start-end in hex, with any H removed before parsing. Lines without a hyphen are ignored.
        /// </summary>
        public byte[] FrmwByteFromString(string MemToExcl, string MemToWrt, string FileTx)
        {
            Dictionary<int, int> dd = new Dictionary<int, int>();
            Dictionary<int, int> ss = new Dictionary<int, int>();
            // Finish ends up as the lowest start and Start as the highest end of the write ranges.
            // The image covers Finish to Start inclusive.
            int Finish = 999999999;
            int Start = 0;
            int ii;
            byte[] RitByte;

            //Trovo le aree DA NON SCRIVERE in memoria opppure DA SCRIVERE in memoria
            if (MemToExcl != null && MemToExcl != string.Empty)
            {
                foreach (var v in MemToExcl.Split(new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.RemoveEmptyEntries))
                {
                    var aa = v.Split(new string[] { "-" }, StringSplitOptions.None);
                    if (aa.Length > 1)
                    {
                        // Dictionary.Add throws on a repeated start address in either list.
                        dd.Add(int.Parse(aa[0].Replace("H", string.Empty), System.Globalization.NumberStyles.HexNumber), int.Parse(aa[1].Replace("H", string.Empty), System.Globalization.NumberStyles.HexNumber));
                    }
                }
            }
            if (MemToWrt != null && MemToWrt != string.Empty)
            {
                foreach (var v in MemToWrt.Split(new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.RemoveEmptyEntries))
                {
                    var aa = v.Split(new string[] { "-" }, StringSplitOptions.None);
                    if (aa.Length > 1)
                    {
                        int ss0 = int.Parse(aa[0].Replace("H", string.Empty), System.Globalization.NumberStyles.HexNumber);
                        int ss1 = int.Parse(aa[1].Replace("H", string.Empty), System.Globalization.NumberStyles.HexNumber);
                        ss.Add(ss0, ss1);
                        if (Finish > ss0)
                            Finish = ss0;

                        if (Start < ss1)
                            Start = ss1;
                    }
                }
            }

            //Creo un array di byte vergine
            RitByte = Enumerable.Repeat((byte)255, Start - Finish + 1).ToArray();


            //Per ogni riga Sxxxxxxxxx....
            foreach (var v in FileTx.Split(new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.RemoveEmptyEntries))
            {
                // Only S2 records, which carry a 24-bit address, are used; all other lines are
                // skipped.
                if (v.StartsWith("S2"))
                {
                    bool DoWrite = false;
                    bool DoNotWrite = false;

                    //Trovo la lunghezza
                    int Lengt = int.Parse(v.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
                    //Trovo l'offset
                    int Offset = int.Parse(v.Substring(4, 6), System.Globalization.NumberStyles.HexNumber);
                    //Verifico l'area (DA non scrivere)
                    foreach (KeyValuePair<int, int> v1 in dd)
                    {
                        // A record is marked for skipping only when it lies entirely inside an
                        // excluded range.
                        if (Offset >= v1.Key && Offset + Lengt <= v1.Value)
                        {
                            DoNotWrite = true;
                            continue;
                        }
                    }
                    //Verifico l'area (DA scrivere)
                    foreach (KeyValuePair<int, int> v1 in ss)
                    {
                        // A record qualifies when it overlaps any write range, even partly.
                        if (Offset + Lengt >= v1.Key && Offset <= v1.Value)
                        {
                            DoWrite = true;
                        }
                    }
                    if (!DoNotWrite && DoWrite)
                    {
                        // Data starts after the type, count and address (10 characters). The last
                        // two characters, the checksum, are dropped.
                        string MyStr = v.Substring(10, v.Length - 12);
                        int OffestFileNow = int.Parse(v.Substring(4, 6), System.Globalization.NumberStyles.HexNumber);

                        //Converto in array di byte
                        byte[] b = RenraRel.StringHexToArrByte(MyStr);

                        //Metto i byte nella loro posizione
                        for (ii = 0; ii < b.Length; ii++)
                        {
                            // Each byte goes to its address minus Finish, and bytes outside the
                            // image are dropped, so a record straddling a range end is clipped.
                            // With Finish at 0x8000, a record at 0x8010 fills index 16 onward.
                            int v2 = OffestFileNow - Finish + ii;
                            if (v2 >= 0 && v2 < RitByte.Length)
                                RitByte[v2] = b[ii];
                        }

                    }

                }
            }

            return RitByte;
        }
        /// <summary>
        /// Gathers the hex text of the firmware info block. Collection starts at the first line
        /// beginning with S214FFE000 and continues through the following lines while each passes
        /// the length check; the result is at most 68 characters. It returns empty when idHW
        /// matches no hardware in the repository; the hardware found is not otherwise used.
        /// </summary>
        string FrmwGetInfoString(string tx, int idHW)
        {
            string TT = string.Empty;
            Hardware HARDWARETROVATA = (from x in Priv.Dispaccio.Instance.Rep.GetAllHardwares() where x.HardwareId == idHW select x).FirstOrDefault();
            if (HARDWARETROVATA != null)
            {
                //Ricerco la stringa S314 o S214 che è il numero di versione del firmware
                //es: S214FFE0000022FFFFFF01001A0014B
                string[] Lin = tx.Split(new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.RemoveEmptyEntries);
                string Find = "S214FFE000";
                bool Firstline = true;
                for (int i = 0; i < Lin.Length; i++)
                {
                    // Once a line is taken, Firstline is false and every following line is taken
                    // too, until one fails the check. After that, only a line with the prefix
                    // restarts collection.
                    if (Lin[i].StartsWith(Find) || !Firstline)
                    {
                        string myStr = Lin[i];
                        // Removes the first eight characters (Find's length minus two) from every
                        // taken line, not only the first.
                        myStr = myStr.Remove(0, Find.Length-2);

                        if (myStr.Length > 2)
                        {
                            // The next two hex characters are read as a number, and values up to
                            // 40 pass.
                            int LunInfo = Convert.ToInt32(myStr.Substring(0, 2), 16);

                            //Controllo Se la stringa che legggo è più lunga rispetto alle 40 possibili
                            if ((LunInfo <= 40))
                            {                            
                                // Keeps the text after those two characters and before the last
                                // two.
                                myStr = myStr.Substring(2, myStr.Length - 4);
                                TT += myStr;
                                Firstline = false;
                            }
                            else
                            {
                                Firstline = true;
                            }
                        }
                    }
                }
            }
            // Longer results are cut to 68 characters.
            if (TT.Length > 68)
                TT = TT.Substring(0, 68);
            return TT;
        }
        /// <summary>
        /// Reads a firmware file as plain text and builds a Firmware holding the hardware id and
        /// the memory image, plus version, date and description when the info block is long enough.
        /// Returns null if the file is missing, no hardware id is known, or no firmware exists for
        /// it; the last two cases also show an alert.
        /// </summary>
        public Firmware FrmwFromString(string FileName)
        {
            Firmware rr = null;
            if (File.Exists(FileName))
            {
                string tx = File.ReadAllText(FileName);
                // The hardware id comes from the firmware in use, falling back to the mask read,
                // both as set by CanLoadOffline.
                int? idHW = Priv.Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse?.HardwareId;
                if (idHW == null && Priv.Dispaccio.Instance.ViewModelOneInstance.FirmManager.MaskRead != null)
                {
                    idHW = Priv.Dispaccio.Instance.ViewModelOneInstance.FirmManager.MaskRead.HardwareId;
                }
                if (idHW != null)
                {
                    //Trovo una firmware della centralina (Riguardo, per forza deve esistere altrimenti possiamo chiuderci in bagno)
                    Firmware FirmwareZenreto = (from x in Priv.Dispaccio.Instance.FirmwarerList.OrderByDescending(x => x.Date) where x.HardwareId == idHW select x).FirstOrDefault();
                    if (FirmwareZenreto != null)
                    {
                        rr = new Firmware();

                        rr.HardwareId = idHW;
                        rr.FileData = RenraRel.ByteArrayToSingleLineString(FrmwByteFromString(FirmwareZenreto.MemoryToExclude, FirmwareZenreto.MemoryToWrite, tx));

                        //Ricerco la stringa S314 o S214 che è il numero di versione del firmware
                        //es: S214FFE0000022FFFFFF01001A0014B
                        string Res = FrmwGetInfoString(tx, (int)idHW);
                        // Layout of the info string: version in characters 0 to 3, day at 4 to 5,
                        // month at 6 to 7, year at 8 to 11, then description hex from 12. A
                        // version of 0102 becomes 01.02. With 12 characters or fewer, these fields
                        // stay unset.
                        if (Res.Length > 12)
                        {
                            rr.Version = Res.Substring(0, 2) + "." + Res.Substring(2, 2);

                            int y = RenraRel.ToInt32(Res.Substring(8, 4));
                            int m = RenraRel.ToInt32(Res.Substring(6, 2));
                            int d = RenraRel.ToInt32(Res.Substring(4, 2));
                            try
                            {
                                // An impossible date, such as month 13, falls back to the fixed
                                // year-2100 date in the catch.
                                rr.Date = new DateTime(y, m, d);
                            }
                            catch
                            {
                                rr.Date = new DateTime(2100, 1, 1);
                            }

                            // The remaining hex is converted to bytes and then to text.
                            rr.Description = RenraRel.ByteArrayToString(RenraRel.StringHexToArrByte(Res.Substring(12)));
                        }
                    }
                    else
                    {
                        //NONO dovrebbe succedre mai
                        Priv.Dispaccio.Instance.CommonUseIntance.AlertMSGShow("NON SO CHE MEMORIA SCRIVERE E NO", true);
                    }
                }
                else
                {
                    Priv.Dispaccio.Instance.CommonUseIntance.AlertMSGShow("NON SO CHE CENTRALINA SEI", true);
                }
            }


            return rr;
        }
        /// <summary>
        /// Performs the same build as FrmwFromString, but the file may be encrypted. An encrypted
        /// file is decrypted first, while an unencrypted one is accepted only when Ver is true;
        /// otherwise null is returned. When Ver is false the file is deleted after processing.
        /// </summary>
        public Firmware FrmwFromStringBis(string FileName, bool Ver)
        {
            Firmware rr = null;
            Priv.CriptCom c = new Priv.CriptCom(true);
            if (!File.Exists(FileName))
            {
                return rr;
            }

            string tx = File.ReadAllText(FileName);
            if (c.IsCriptedNew(tx))
            {
                tx = c.DecriptMsgNew(tx);
            }
            else if (!Ver)
            {
                return rr;
            }
            // Each \n becomes \r\n, so an existing \r\n turns into \r\r\n. The later splits break
            // on any line break and drop empty entries, so no blank lines result.
            tx = tx.Replace("\n", "\r\n");

            int? idHW = Priv.Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse?.HardwareId;
            if (idHW == null && Priv.Dispaccio.Instance.ViewModelOneInstance.FirmManager.MaskRead != null)
            {
                idHW = Priv.Dispaccio.Instance.ViewModelOneInstance.FirmManager.MaskRead?.HardwareId;
            }
            if (idHW != null)
            {
                //Trovo una firmware della centralina (Riguardo, per forza deve esistere altrimenti possiamo chiuderci in bagno)
                Firmware FirmwareZenreto = (from x in Priv.Dispaccio.Instance.FirmwarerList.OrderByDescending(x => x.Date) where x.HardwareId == idHW select x).FirstOrDefault();
                if (FirmwareZenreto != null)
                {
                    rr = new Firmware();

                    rr.HardwareId = idHW;
                    rr.FileData = RenraRel.ByteArrayToSingleLineString(FrmwByteFromString(FirmwareZenreto.MemoryToExclude, FirmwareZenreto.MemoryToWrite, tx));

                    //Ricerco la stringa S314 o S214 che è il numero di versione del firmware
                    //es: S214FFE0000022FFFFFF01001A0014B
                    string Res = FrmwGetInfoString(tx, (int)idHW);

                    if (Res.Length > 12)
                    {
                        rr.Version = Res.Substring(0, 2) + "." + Res.Substring(2, 2);

                        int y = RenraRel.ToInt32(Res.Substring(8, 4));
                        int m = RenraRel.ToInt32(Res.Substring(6, 2));
                        int d = RenraRel.ToInt32(Res.Substring(4, 2));
                        try
                        {
                            rr.Date = new DateTime(y, m, d);
                        }
                        catch
                        {
                            rr.Date = new DateTime(2100, 1, 1);
                        }

                        rr.Description = RenraRel.ByteArrayToString(RenraRel.StringHexToArrByte(Res.Substring(12)));
                    }
                }
                else
                {
                    //NONO dovrebbe succedre mai
                    Priv.Dispaccio.Instance.CommonUseIntance.AlertMSGShow("NON SO CHE MEMORIA SCRIVERE E NO", true);
                }
            }
            else
            {
                Priv.Dispaccio.Instance.CommonUseIntance.AlertMSGShow("NON SO CHE CENTRALINA SEI", true);
            }

            // This is reached with Ver false only on the path that decrypted the file, since
            // unencrypted files returned earlier. The file is deleted even when no Firmware was
            // built.
            if (!Ver)
            {
                File.Delete(FileName);
            }

            return rr;
        }
        /// <summary>
        /// Translates news text line by line. A line without ( is translated whole. Otherwise the
        /// parts before and after the ( are stripped of spaces and parentheses, translated
        /// separately and joined as Comp ( Pos ). Every line ends with a newline, empty lines
        /// included, and null or empty input gives an empty string.
        /// </summary>
        public string FirmwareNewsToString(string vv)
        {
            //vv è la stringa, ogni riga è rappresentata da ENTER
            StringBuilder TheText = new StringBuilder();
            if (vv != null && vv != string.Empty)
            {
                foreach (var linea in vv.Split(new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.None))
                {
                    if (!linea.Contains("("))
                    {
                        TheText.Append(Priv.Dispaccio.Instance.GetTranslation(linea));
                    }
                    else
                    {
                        // For the line INJ (A1), Comp is INJ and Pos is A1.
                        string Comp = linea.Substring(0, linea.IndexOf("(")).Replace(" ", string.Empty);
                        Comp = Comp.Replace("(", string.Empty);
                        // Pos keeps everything after the first (, so any text following ) becomes
                        // part of the position key.
                        string Pos = linea.Substring(linea.IndexOf("(")).Replace(" ", string.Empty);
                        Pos = Pos.Replace("(", string.Empty);
                        Pos = Pos.Replace(")", string.Empty);

                        TheText.Append(Priv.Dispaccio.Instance.GetTranslation(Comp));
                        TheText.Append(" ( ");
                        TheText.Append(Priv.Dispaccio.Instance.GetTranslation(Pos));
                        TheText.Append(" ) ");
                    }
                    TheText.Append(Environment.NewLine);
                }
            }

            return TheText.ToString();
        }
        /// <summary>
        /// Runs Create_VBat and then Create_Tmorto with the same arguments.
        /// </summary>
        public void Create_VBat_Tmorto(int _idinj, bool Recalc, EnumConstByte updateFrom)
        {
            Create_VBat(_idinj, Recalc, updateFrom);
            Create_Tmorto(_idinj, Recalc, updateFrom);
        }
        /// <summary>
        /// Queues the COMP_VBAT table values and active flags in Plist for the chosen injector. It
        /// never calls Execute, so the values go out with a later Execute. Nothing is queued when
        /// the injector or the COMP_VBAT comp is not found.
        /// </summary>
        void Create_VBat(int _idinj, bool Recalc, EnumConstByte updateFrom)
        {
            int idInj = _idinj;
            // A value of -1 selects the injector currently set in ID_TIPO_INJ.
            if (idInj == -1)
            {
                idInj = (int)Priv.Dispaccio.Instance.ViewModelOneInstance.ID_TIPO_INJ.ValueDouble;
            }

            // Looks up the injector by CodInjector text first, then by CodInjectorAlter.
            var idinjector = Priv.Dispaccio.Instance.InjectorList.FirstOrDefault(x => x.CodInjector == idInj.ToString()) ??
                            Priv.Dispaccio.Instance.InjectorList.FirstOrDefault(x => x.CodInjectorAlter == idInj);

            if (idinjector != null)
            {
                var TableVbat = Priv.Dispaccio.Instance.Comps.FirstOrDefault(x => x.CodComp == ParametersNameList.COMP_VBAT.ToString());
                if (TableVbat != null)
                {
                    // The comp's data is refreshed before DataFromECU is copied, so edits to dt
                    // leave the comp's own table untouched.
                    Priv.Dispaccio.Instance.ViewModelOneInstance.GetCompDataByName(ParametersNameList.COMP_VBAT.ToString()).UpdateData();

                    System.Data.DataTable dt = TableVbat.DataFromECU.Copy();

                    // The curve is built only when both end values exist, or for Fentalia users.
                    // Otherwise the table is zeroed and correction disabled.
                    if ((idinjector.V10 != 0 && idinjector.V16 != 0) || Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel == EnumUserLevel.Fentalia)
                    {
                        //che sia il file dell'iniettore o che sia il file di default non ha rilevanza, i valori li trovate qui dentro
                        //Parabola
                        bool VBatUseDefault = updateFrom == EnumConstByte.UseValueFromLoadedFile;
                        // When loading from file but the file gave no value for COMP_VBAT_PERC_0,
                        // the curve is recalculated instead.
                        MessageParameter MT11 = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.COMP_VBAT_PERC_0.ToString());
                        if (VBatUseDefault && MT11.Exist() && MT11.ValoreFromLoadedFile == null)
                        {
                            VBatUseDefault = false;
                            Recalc = true;
                        }
                        if (!VBatUseDefault)
                        {
                            if (Recalc)
                            {
                                // The curve passes through x 10 at V10, x 13 at zero and x 16 at
                                // V16, and FillTable receives dt as the table to fill.
                                double[] _y3Points = { 10.0, 13.0, 16.0 };
                                double[] _Values = {
                                    idinjector.V10,
                                    0,
                                    idinjector.V16
                                };

                                Parabola NewCurve = new Parabola()
                                {
                                    XValues3Points = _y3Points,
                                    YValues3Points = _Values,
                                    ValuesTable = dt
                                };
                                NewCurve.FillTable();
                            }
                            // Without Recalc, dt keeps the values read from the unit. Column 1 of
                            // each row is clamped to -100 to 100, so 130 becomes 100. Each value
                            // is queued as ValueStartWith plus the unpadded row index, so row 12
                            // gets the suffix 12.
                            for (int i = 0; i < dt.Rows.Count; i++)
                            {
                                int val2 = RenraRel.ToInt32(dt.Rows[i][1]);

                                if (val2 < -100) val2 = -100;
                                if (val2 > +100) val2 = +100;

                                Priv.Dispaccio.Instance.Plist.Add(TableVbat.ValueStartWith + i.ToString(), val2);
                            }
                        }
                        // These three sources also switch both active flags off, in addition to
                        // any table values queued above.
                        if (updateFrom == EnumConstByte.UseValueFromDefaultFile || updateFrom == EnumConstByte.ChangeInj || updateFrom == EnumConstByte.AutoTuning)
                        {
                            Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.COMP_VBAT_ACTIVE_0.ToString(), 0);
                            Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.COMP_VBAT_ACTIVE_1.ToString(), 0);
                        }
                    }
                    else
                    {
                        // Without both end values and below Fentalia level, every row is queued as
                        // zero and both active flags are switched off.
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            Priv.Dispaccio.Instance.Plist.Add(TableVbat.ValueStartWith + i.ToString(), 0);
                        }
                        Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.COMP_VBAT_ACTIVE_0.ToString(), 0);
                        Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.COMP_VBAT_ACTIVE_1.ToString(), 0);
                    }
                }
            }
        }
    }
}
