/*
 * Queues ECU parameters through Plist and turns firmware files into byte images. A firmware file
 * is read, decrypted when CriptCom recognises it, parsed as Motorola S-records, and flattened by
 * FrmwByteFromString into a 0xFF-padded image over the write ranges of the newest known firmware
 * for the same hardware. CanLoadOffline and FrmwFromString share FirmManager state: the first sets
 * FirmwareInUse and MaskRead, and the second reads them for the hardware id when none is passed.
 * Create_VBat and Create_Tmorto refresh a copy of a compensation table, can refill it from
 * injector coefficients, and queue its clamped points into Plist; only SetKey_Official runs
 * Plist.Execute itself.
 */
using Seltefen.Models;
using Seltefen.Priv;
using FirmwareFile;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;

using System.Windows;
using System.Windows.Controls;

using System.Text;

namespace Seltefen.Common
{
    public partial class Shared
    {
        /// <summary>
        /// Queues the configuration type, the key chip id and today's date, then runs them. This
        /// happens only when a key is present, or on the Ver path with a non-empty HKSerial, and
        /// only when confType differs from the current NOMEFILE01 value. Otherwise nothing is
        /// queued.
        /// </summary>
        public void SetKey_Official(int confType)
        {
            if ((bool)Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.KeyPresent || (Seltefen.Priv.Execution.Ver && Seltefen.Priv.Dispaccio.Instance.DistributionInUse.HKSerial != string.Empty))
            {
                // Comparing against the current value means a repeated call with the same type
                // sends nothing.
                if (confType != SELTEFENConvert.ToInt32(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.NOMEFILE01.Value))
                {
                    // When the result is not null it must hold at least four bytes, since indices
                    // 0 to 3 are read below.
                    byte[] Chipid = SELTEFENConvert.StringHexToArrByte(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.KeyChipID);

                    Seltefen.Priv.Dispaccio.Instance.Plist.Add("NOMEFILE01", confType);

                    if (Chipid != null)
                    {
                        // The bytes are queued in reverse order, byte 3 into NOMEFILE02 down to
                        // byte 0 into NOMEFILE05; chip bytes 01 02 03 04 are queued as 04, 03, 02,
                        // 01.
                        Seltefen.Priv.Dispaccio.Instance.Plist.Add("NOMEFILE02", Chipid[3]);
                        Seltefen.Priv.Dispaccio.Instance.Plist.Add("NOMEFILE03", Chipid[2]);
                        Seltefen.Priv.Dispaccio.Instance.Plist.Add("NOMEFILE04", Chipid[1]);
                        Seltefen.Priv.Dispaccio.Instance.Plist.Add("NOMEFILE05", Chipid[0]);
                    }
                    else
                    {
                        // With no chip id the same four names are still queued, as zeros, so the
                        // queued set always holds eight names.
                        Seltefen.Priv.Dispaccio.Instance.Plist.Add("NOMEFILE02", 0);
                        Seltefen.Priv.Dispaccio.Instance.Plist.Add("NOMEFILE03", 0);
                        Seltefen.Priv.Dispaccio.Instance.Plist.Add("NOMEFILE04", 0);
                        Seltefen.Priv.Dispaccio.Instance.Plist.Add("NOMEFILE05", 0);
                    }

                    // Each part is read from the local clock at call time, and the year is sent as
                    // its offset from 2000.
                    Seltefen.Priv.Dispaccio.Instance.Plist.Add("NOMEFILE06", DateTime.Now.Day);
                    Seltefen.Priv.Dispaccio.Instance.Plist.Add("NOMEFILE07", DateTime.Now.Month);
                    Seltefen.Priv.Dispaccio.Instance.Plist.Add("NOMEFILE08", DateTime.Now.Year - 2000);


                    // Runs the queued parameters with both flags false; the title refresh below is
                    // scheduled only after this call returns.
                    Seltefen.Priv.Dispaccio.Instance.Plist.Execute(false, false);

                    // The two-second wait runs on a separate thread so this method returns at
                    // once; SetMainWindowTitle then runs on that thread, not on the caller's.
                    Thread OldValS = new Thread(() =>
                    {
                        Thread.Sleep(2000);
                        Seltefen.Priv.Dispaccio.Instance.CommonUseIntance.SetMainWindowTitle();
                    }
                    );
                    OldValS.Start();
                }
            }
        }


        /// <summary>
        /// Requests a pressure reading first, then calls SetLimit on all 27 adaptivity boxes:
        /// indices 0 to 8 in each of the BEN, GAS and RIS groups, in that order.
        /// </summary>
        public void SetAdatBoxLimit()
        { 
            Seltefen.Priv.Dispaccio.Instance.CommonUseIntance.RequestPressureReading();

            Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYBENBOX_0.SetLimit();
            Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYBENBOX_1.SetLimit();
            Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYBENBOX_2.SetLimit();
            Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYBENBOX_3.SetLimit();
            Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYBENBOX_4.SetLimit();
            Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYBENBOX_5.SetLimit();
            Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYBENBOX_6.SetLimit();
            Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYBENBOX_7.SetLimit();
            Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYBENBOX_8.SetLimit();

            Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYGASBOX_0.SetLimit();
            Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYGASBOX_1.SetLimit();
            Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYGASBOX_2.SetLimit();
            Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYGASBOX_3.SetLimit();
            Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYGASBOX_4.SetLimit();
            Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYGASBOX_5.SetLimit();
            Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYGASBOX_6.SetLimit();
            Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYGASBOX_7.SetLimit();
            Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYGASBOX_8.SetLimit();

            Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYRISBOX_0.SetLimit();
            Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYRISBOX_1.SetLimit();
            Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYRISBOX_2.SetLimit();
            Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYRISBOX_3.SetLimit();
            Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYRISBOX_4.SetLimit();
            Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYRISBOX_5.SetLimit();
            Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYRISBOX_6.SetLimit();
            Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYRISBOX_7.SetLimit();
            Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYRISBOX_8.SetLimit();
        }

        /// <summary>
        /// Adds a column of type t to dt under a cleaned name that no existing column uses.
        /// </summary>
        public void AddColumn(ref DataTable dt, String tx, Type t)
        {
            // Dots become spaces and the ends are trimmed before the uniqueness check, so "Temp."
            // and "Temp" count as the same name.
            tx = tx.Replace(".", " ");
            tx = tx.Trim();

            // Each clash appends one "-" and restarts the scan from column 0, because the longer
            // name may match a column already passed. With "Temp" and "Temp-" present, "Temp"
            // becomes "Temp--".
            bool repeat = true;
            while (repeat)
            {
                repeat = false;
                for (int j = 0; j < dt.Columns.Count; j++)
                {
                    if (dt.Columns[j].ColumnName == tx)
                    {
                        tx += "-";
                        repeat = true;
                        break;
                    }
                }
            }

            dt.Columns.Add(tx, t);
        }
        /// <summary>
        /// Looks up the firmware code and mask text code read from file in the loaded lists. When
        /// both are found it makes them FirmManager's current firmware and mask and returns true.
        /// Otherwise it shows the translated txt_240 alert, returns false and leaves FirmManager
        /// unchanged.
        /// </summary>
        public bool CanLoadOffline()
        {
            Firmware LoadedFirm = Seltefen.Priv.Dispaccio.Instance.FirmwarerList.FirstOrDefault(x => x.CodFirmware == Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.FirmwareCodeFromFile);
            Masking masking = Seltefen.Priv.Dispaccio.Instance.MaskingList.FirstOrDefault(x => x.TextCode == Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.MaskTextCodeFromFile);
            // The prefix fallback applies only at CustomerApp level or above; lower levels need an
            // exact mask match.
            if(masking == null && Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnumUserLevel.CustomerApp)
            {
                // Uses the first seven characters of the file's mask code, so that code needs at
                // least seven characters here; the first list entry with that prefix wins.
                string masterMask = Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.MaskTextCodeFromFile.Substring(0,7);
                masking = Seltefen.Priv.Dispaccio.Instance.MaskingList.FirstOrDefault(x => x.TextCode.StartsWith(masterMask));
            }
            // Both lookups must succeed, and the firmware code has no prefix fallback.
            if (masking != null && LoadedFirm != null)
            {
                Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse = LoadedFirm;
                Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.FirmManager.MaskRead = masking;
                return true;
            }
            else
            {
                Seltefen.Priv.Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Seltefen.Priv.Dispaccio.Instance.GetTranslation("txt_240"), true);
                return false;
            }
        }
        /// <summary>
        /// Builds a flat byte image from S-record text, limited to memory ranges. Each range is a
        /// line "start-end" in hex, where an H is stripped before parsing.
        /// </summary>
        public byte[] FrmwByteFromString(string MemToExcl, string MemToWrt, string FileTx)
        {
            Dictionary<int, int> memtoexcldict = new Dictionary<int, int>();
            Dictionary<int, int> memtowrtdict = new Dictionary<int, int>();
            // minimum starts high and maximum starts at zero so the first write range sets both;
            // exclude ranges never change them.
            int minimum = 999999999, maximum = 0;
            byte[] FinalContent;
            // Lines without a "-" are skipped; a repeated start address makes Dictionary.Add
            // throw.
            if (!string.IsNullOrEmpty(MemToExcl))
                foreach (string memRow in MemToExcl.Split(new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] memval = memRow.Split(new string[] { "-" }, StringSplitOptions.None);
                    if (memval.Length > 1)
                        memtoexcldict.Add(int.Parse(memval[0].Replace("H", string.Empty), NumberStyles.HexNumber), int.Parse(memval[1].Replace("H", string.Empty), NumberStyles.HexNumber));
                }
            if (!string.IsNullOrEmpty(MemToWrt))
                foreach (string memRow in MemToWrt.Split(new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] memval = memRow.Split(new string[] { "-" }, StringSplitOptions.None);
                    if (memval.Length > 1)
                    {
                        int start, end;
                        memtowrtdict.Add(start = int.Parse(memval[0].Replace("H", string.Empty), NumberStyles.HexNumber), end = int.Parse(memval[1].Replace("H", string.Empty), NumberStyles.HexNumber));
                        if (minimum > start)
                            minimum = start;
                        if (maximum < end)
                            maximum = end;
                    }
                }
            // The buffer spans from the lowest write start to the highest write end inclusive,
            // prefilled with 0xFF. Ranges 8000H-80FFH and 9000H-900FH give 0x900F - 0x8000 + 1 =
            // 0x1010 bytes, and the gap between them stays 0xFF. At least one write range is
            // needed for a non-negative size.
            FinalContent = Enumerable.Repeat((byte)0xFF, maximum - minimum + 1).ToArray();
            foreach (string line in FileTx.Split(new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.RemoveEmptyEntries))
            {
                // Only S2 records, which carry a 24-bit address, are copied; every other record
                // type is ignored.
                if (line.StartsWith("S2"))
                {
                    bool wrt = false;
                    bool excl = false;
                    // The count field covers the three address bytes, the data and the one
                    // checksum byte. So the data is len - 4 bytes long, and its last address is
                    // add + len - 5.
                    int len = int.Parse(line.Substring(2, 2), NumberStyles.HexNumber);
                    int add = int.Parse(line.Substring(4, 6), NumberStyles.HexNumber);
                    // A record is excluded only if it lies wholly inside one exclude range.
                    foreach (KeyValuePair<int, int> item in memtoexcldict)
                        if (add >= item.Key && add + len - 5 <= item.Value)
                            excl = true;
                    // A record is wanted if it reaches into any write range; when a record is both
                    // excluded and wanted, exclusion wins.
                    foreach (KeyValuePair<int, int> item in memtowrtdict)
                        if (add + len >= item.Key && add <= item.Value)
                            wrt = true;
                    if (!excl && wrt)
                    {
                        // Skips the first 10 characters (type, count and address) and drops the
                        // 2-character checksum. For "S208008000AABBCCDDxx" this yields "AABBCCDD"
                        // at address 0x8000.
                        string conts = line.Substring(10, line.Length - 12);
                        int address = int.Parse(line.Substring(4, 6), NumberStyles.HexNumber);
                        byte[] line2 = SELTEFENConvert.StringHexToArrByte(conts);
                        for (int i = 0; i < line2.Length; i++)
                        {
                            // The offset is relative to minimum, and bytes outside the buffer are
                            // dropped, so a record crossing a range edge is clipped. With minimum
                            // 0x8000 the example bytes land at offsets 0 to 3.
                            int addrIntoFile = address - minimum + i;
                            if (addrIntoFile >= 0 && addrIntoFile < FinalContent.Length)
                                FinalContent[address - minimum + i] = line2[i];
                        }
                    }
                }
            }

            return FinalContent;
        }


        
        /// <summary>
        /// Returns info parsed from the firmware only when the repository has a hardware with this
        /// id; otherwise it returns null. The id is cast to byte, so only values from 0 to 255 keep
        /// their value.
        /// </summary>
        FwInfo FrmwGetInfoString(FirmwareFile.FirmwareFile firmware, int idHW)
        {
            if (Seltefen.Priv.Dispaccio.Instance.Rep.GetAllHardwares().FirstOrDefault(it => it.HardwareId == idHW) != null)
                return new FwInfo((byte)idHW).Load(firmware);
            return null;
        }
        /// <summary>
        /// Builds a Firmware model from a file on disk and returns null on every failure. A missing
        /// file or rejected plaintext returns without an alert; each other failure shows one.
        /// </summary>
        public Firmware FrmwFromString(String FileName, bool EnablePlaintextFW, int? hardwareID = null)
        {
            if (!File.Exists(FileName))
                return null;
            // The hardware id comes from the argument, then from the firmware in use, then from
            // the mask read, so an earlier CanLoadOffline can supply it.
            int? idHW = hardwareID ?? Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse?.HardwareId
                    ?? Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.FirmManager.MaskRead?.HardwareId;
            if (idHW != null)
            {
                // The newest firmware for that hardware, by Date, serves only as a template; its
                // memory ranges decide what goes into the image.
                Firmware FwModel = Seltefen.Priv.Dispaccio.Instance.FirmwarerList.OrderByDescending(x => x.Date).FirstOrDefault(x => x.HardwareId == idHW);
                if (FwModel != null)
                {
                    string content = File.ReadAllText(FileName);
                    // Content that CriptCom recognises as encrypted is decrypted; plaintext is
                    // accepted only when EnablePlaintextFW is true.
                    if (CriptCom.IsCriptedNew(content))
                        content = CriptCom.DecriptMsgNew(content);
                    else
                    {
                        if (!EnablePlaintextFW)
                            return null;
                    }


                    FirmwareFile.FirmwareFile firmware;
                    // The text is encoded as UTF-8 bytes so the S-record loader can read it as a
                    // stream; the same text is used again below for the flat image.
                    using (MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(content)))
                        firmware = MotorolaFileLoader.Load(ms);
                    FwInfo fliJ = FrmwGetInfoString(firmware, idHW.Value);
                    // FwInfo must also report Loaded; a null or unloaded result gets the
                    // incompatible-ECU alert.
                    if (fliJ != null && fliJ.Loaded)
                    {
                        Firmware firm = new Firmware();
                        firm.HardwareId = idHW;
                        firm.Hardware = Seltefen.Priv.Dispaccio.Instance.Rep.GetAllHardwares().FirstOrDefault(x => x.HardwareId == idHW);
                        // The raw image is built from the text, not from the parsed FirmwareFile.
                        // It is cut to the template's write ranges, minus its exclude ranges, and
                        // then turned into one line by ByteArrayToSingleLineString.
                        firm.RawFile = SELTEFENConvert.ByteArrayToSingleLineString(FrmwByteFromString(FwModel.MemoryToExclude, FwModel.MemoryToWrite, content));
                        // Each part is two decimal digits, e.g. major 1, minor 20 gives "01.20".
                        firm.Version = string.Format("{0:D2}.{1:D2}", fliJ.Version.Major, fliJ.Version.Minor);
                        firm.Date = fliJ.Date;
                        firm.Description = fliJ.Desc;
                        // The model stores the same ranges that were used to cut its image.
                        firm.MemoryToExclude = FwModel.MemoryToExclude;
                        firm.MemoryToWrite = FwModel.MemoryToWrite;
                        return firm;
                    }
                    else
                        Seltefen.Priv.Dispaccio.Instance.CommonUseIntance.AlertMSGShow("Unable to decode the FW, ECU may be incompatible", true);
                }
                else
                    Seltefen.Priv.Dispaccio.Instance.CommonUseIntance.AlertMSGShow("Unable to get an existing FW for the connected ECU, information about how to decode the FW missing", true);
            }
            else
                Seltefen.Priv.Dispaccio.Instance.CommonUseIntance.AlertMSGShow("Unable to get the connected ECU HW", true);

            return null;
        }



        /// <summary>
        /// Translates firmware news text line by line. When a line holds a "(", the part before it
        /// and the part after it are translated separately and joined as "A ( B ) ".
        /// </summary>
        public string FirmwareNewsToString(string vv)
        {
            StringBuilder firmwarenews = new StringBuilder();

            if (!string.IsNullOrEmpty(vv))
                foreach (string row2 in vv.Split(new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.None))
                {
                    if (!row2.Contains("("))
                    {
                        firmwarenews.Append(Seltefen.Priv.Dispaccio.Instance.GetTranslation(row2));
                    }
                    else
                    {
                        // Spaces are removed from both parts before translation. "Fix idle (map
                        // 3)" becomes the translations of "Fixidle" and "map3", which are joined
                        // with the spaced brackets.
                        string firstStr = row2.Substring(0, row2.IndexOf("(")).Replace(" ", string.Empty);
                        firstStr = firstStr.Replace("(", string.Empty);
                        string lastStr = row2.Substring(row2.IndexOf("(")).Replace(" ", string.Empty);
                        lastStr = lastStr.Replace("(", string.Empty);
                        lastStr = lastStr.Replace(")", string.Empty);
                        firmwarenews.Append(Seltefen.Priv.Dispaccio.Instance.GetTranslation(firstStr));
                        firmwarenews.Append(" ( ");
                        firmwarenews.Append(Seltefen.Priv.Dispaccio.Instance.GetTranslation(lastStr));
                        firmwarenews.Append(" ) ");
                    }
                    // Every line, including the last, ends with a newline; null or empty input
                    // returns an empty result.
                    firmwarenews.Append(Environment.NewLine);
                }
            return firmwarenews.ToString();
        }

        /// <summary>
        /// Runs the VBat step before the Tmorto step with the same arguments. Each does its own
        /// injector lookup and queues its own parameters, and neither runs Plist.
        /// </summary>
        public void Create_VBat_Tmorto(int _idinj, bool Recalc, EnumConstByte updateFrom)
        {
            Create_VBat(_idinj, Recalc, updateFrom);
            Create_Tmorto(_idinj, Recalc, updateFrom);
        }
        /// <summary>
        /// Queues the COMP_VBAT table points and active flags for injector _idinj, or for the
        /// current ID_TIPO_INJ value when _idinj is -1. Nothing is queued when the injector or the
        /// comp entry is missing.
        /// </summary>
        void Create_VBat(int _idinj, bool Recalc, EnumConstByte updateFrom)
        {
            int idInj = _idinj;
            if (idInj == -1)
                idInj = (int)Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ID_TIPO_INJ.ValueDouble;

            // Matches CodInjector as text first, then falls back to CodInjectorAlter as a number.
            Seltefen.Models.Injector iNj = Seltefen.Priv.Dispaccio.Instance.InjectorList.FirstOrDefault(x => x.CodInjector == idInj.ToString()) ?? Seltefen.Priv.Dispaccio.Instance.InjectorList.FirstOrDefault(x => x.CodInjectorAlter == idInj);

            if (iNj != null)
            {
                CompInfoBase compData = Seltefen.Priv.Dispaccio.Instance.Comps.FirstOrDefault(x => x.CodComp == "COMP_VBAT");
                if (compData != null)
                {
                    {
                        // UpdateData is called before DataFromECU is copied. Copy gives an
                        // independent DataTable, so the edits below leave DataFromECU unchanged.
                        Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.GetCompDataByName("COMP_VBAT").UpdateData();
                        DataTable dt = compData.DataFromECU.Copy();
                        // && binds tighter than ||, so the Fentalia level bypasses the non-zero
                        // coefficient check.
                        if (iNj.V10 != 0 && iNj.V16 != 0 || Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel == EnumUserLevel.Fentalia)
                        {
                            // The loaded file is used only if it holds a value for the first
                            // point. When COMP_VBAT_PERC_0 exists but has no loaded value, the
                            // table is recalculated instead.
                            bool UpdateFromLoadedFile = updateFrom == EnumConstByte.UseValueFromLoadedFile;

                            MessageParameter mpCheck = Seltefen.Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ("COMP_VBAT_PERC_0"));
                            if (UpdateFromLoadedFile && mpCheck.Exist() && mpCheck.ValoreFromLoadedFile == null)
                            {
                                UpdateFromLoadedFile = false;
                                Recalc = true;
                            }
                            // Points are queued whenever loaded values are not used: recalculated
                            // values when Recalc is set, otherwise the copied ECU values as they
                            // are.
                            if (!UpdateFromLoadedFile)
                            {
                                if (Recalc)
                                {
                                    // The x positions 10, 13 and 16 are paired with V10, 0 and V16
                                    // and passed with dt to Parabola. FillTable writes the table,
                                    // and column 1 of that table is read back below.
                                    double[] TempValues = new double[] { 10, 13, 16 };
                                    double[] YValue = new double[] { iNj.V10, 0, iNj.V16 };
                                    new Parabola { XValues3Points = TempValues, YValues3Points = YValue, ValuesTable = dt }.FillTable();
                                }
                                for (int i = 0; i < dt.Rows.Count; i++)
                                {
                                    // Each point is clamped to -100..100, so 130 is queued as 100
                                    // and -150 as -100. Parameter names are ValueStartWith
                                    // followed by the row index.
                                    int temp = SELTEFENConvert.ToInt32(dt.Rows[i][1]);
                                    if (temp < -100)
                                        temp = -100;
                                    if (temp > 100)
                                        temp = 100;
                                    Seltefen.Priv.Dispaccio.Instance.Plist.Add(compData.ValueStartWith + i, temp);
                                }
                            }

                            // Both flags are zeroed for a default file, an injector change or auto
                            // tuning; for any other source they are not queued here.
                            if (updateFrom == EnumConstByte.UseValueFromDefaultFile || updateFrom == EnumConstByte.ChangeInj || updateFrom == EnumConstByte.AutoTuning)
                            {
                                Seltefen.Priv.Dispaccio.Instance.Plist.Add("COMP_VBAT_ACTIVE_0", 0);
                                Seltefen.Priv.Dispaccio.Instance.Plist.Add("COMP_VBAT_ACTIVE_1", 0);
                            }
                            return;
                        }
                        else
                        {
                            // When the coefficients are unusable and the level is not Fentalia,
                            // every point and both flags are queued as zero.
                            for (int i = 0; i < dt.Rows.Count; i++)
                            {
                                Seltefen.Priv.Dispaccio.Instance.Plist.Add(compData.ValueStartWith + i, 0);
                            }
                            Seltefen.Priv.Dispaccio.Instance.Plist.Add("COMP_VBAT_ACTIVE_0", 0);
                            Seltefen.Priv.Dispaccio.Instance.Plist.Add("COMP_VBAT_ACTIVE_1", 0);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Follows the same flow as Create_VBat for COMP_TMORTO, with three differences. Column 0
        /// is first refilled from pressure values when a file is the source. The coefficients are
        /// B1 and B3, placed at x 1, 2 and 3. The single ACTIVE flag is set to 1 rather than 0.
        /// </summary>
        public void Create_Tmorto(int _idinj, bool Recalc, EnumConstByte updateFrom)
        {
            int idInj = _idinj;
            if (idInj == -1)
                idInj = (int)Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ID_TIPO_INJ.ValueDouble;
            Seltefen.Models.Injector iNj = Seltefen.Priv.Dispaccio.Instance.InjectorList.FirstOrDefault(x => x.CodInjector == idInj.ToString()) ?? Seltefen.Priv.Dispaccio.Instance.InjectorList.FirstOrDefault(x => x.CodInjectorAlter == idInj);

            if (iNj != null)
            {
                CompInfoBase compData = Seltefen.Priv.Dispaccio.Instance.Comps.FirstOrDefault(x => x.CodComp == "COMP_TMORTO");
                if (compData != null)
                {
                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.GetCompDataByName("COMP_TMORTO").UpdateData();
                    DataTable dt = compData.DataFromECU.Copy();

                    // Column 0 of row i is taken from COMP_PRESS_GAS_VAL_i divided by 1000, so
                    // 2500 becomes 2.5. A parameter with that name is needed for every row.
                    if (updateFrom == EnumConstByte.UseValueFromLoadedFile || updateFrom == EnumConstByte.UseValueFromDefaultFile)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            MessageParameter tempMp = Seltefen.Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ("COMP_PRESS_GAS_VAL_" + i));
                            if (updateFrom == EnumConstByte.UseValueFromLoadedFile)
                                dt.Rows[i][0] = SELTEFENConvert.ToDouble(tempMp.ValoreFromLoadedFile) / 1000;
                            else
                                dt.Rows[i][0] = SELTEFENConvert.ToDouble(tempMp.ValoreFromDefaultFile) / 1000;
                        }
                    }




                    // Uses the same && and || grouping as Create_VBat: Fentalia passes even when
                    // B1 or B3 is zero.
                    if (iNj.B1 != 0 && iNj.B3 != 0 || Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel == EnumUserLevel.Fentalia)
                    {

                        bool UpdateFromLoadedFileT = updateFrom == EnumConstByte.UseValueFromLoadedFile;

                        MessageParameter mpCheck = Seltefen.Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ("COMP_TMORTO_PERC_0"));
                        // As in Create_VBat, a file without a loaded value for COMP_TMORTO_PERC_0
                        // switches to recalculation.
                        if (UpdateFromLoadedFileT && mpCheck.Exist() && mpCheck.ValoreFromLoadedFile == null)
                        {
                            UpdateFromLoadedFileT = false;
                            Recalc = true;
                        }

                        if (!UpdateFromLoadedFileT)
                        {
                            if (Recalc)
                            {
                                // The x positions 1, 2 and 3 are paired with B1, 0 and B3;
                                // Parabola's FillTable writes dt, and column 1 is read back below.
                                double[] TempValues = new double[] { 1, 2, 3 };
                                double[] YValue = new double[] { iNj.B1, 0, iNj.B3 };
                                new Parabola { XValues3Points = TempValues, YValues3Points = YValue, ValuesTable = dt }.FillTable();
                            }
                            for (int i = 0; i < dt.Rows.Count; i++)
                            {
                                // Same clamp to -100..100, queued under ValueStartWith plus the
                                // row index.
                                int temp = SELTEFENConvert.ToInt32(dt.Rows[i][1]);
                                if (temp < -100)
                                    temp = -100;
                                if (temp > 100)
                                    temp = 100;
                                Seltefen.Priv.Dispaccio.Instance.Plist.Add(compData.ValueStartWith + i, temp);
                            }
                        }

                        // ACTIVE is queued as 1 for these three sources; the zero branch below
                        // queues it as 0.
                        if (updateFrom == EnumConstByte.UseValueFromDefaultFile || updateFrom == EnumConstByte.ChangeInj || updateFrom == EnumConstByte.AutoTuning)
                        {
                            Seltefen.Priv.Dispaccio.Instance.Plist.Add("COMP_TMORTO_ACTIVE", 1);
                        }



                        return;
                    }
                    else
                    {
                        // Without usable coefficients, and when the level is not Fentalia, every
                        // point and the flag are queued as zero.
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            Seltefen.Priv.Dispaccio.Instance.Plist.Add(compData.ValueStartWith + i, 0);
                        }
                        Seltefen.Priv.Dispaccio.Instance.Plist.Add("COMP_TMORTO_ACTIVE", 0);
                    }
                }

            }

        }
    }
}
