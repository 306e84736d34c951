/*
 * Saves the current configuration as text lines of the form key=value and loads such text back
 * into the shared application state held by Dispaccio.Instance. GetConfiguration builds the text
 * in a fixed order: header entries starting with H (versions, firmware, loader, masking,
 * distribution, kit, PC and key status), then one entry per message parameter, then every cell and
 * axis conversion of each map. WriteConfigurationToStream returns that text as bytes.
 * WriteConfigurationToFile adds HFileName and HHASH, encrypts the whole text with CriptCom and
 * writes it. ReadConfigurationFromFile decrypts, parses, runs compatibility checks, then loads
 * parameter values and map data, with default values for maps that the file does not cover.
 */
using Seltefen.Models;
using Seltefen.Priv;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows;

namespace Seltefen.Common
{
    /// <summary>
    /// Questa classe rappresenta le operazioni comune relative alla centralina
    /// </summary>
    public partial class Shared
    {

        /// <summary>
        /// Questa funzione restisuisce la configurazione in formato di testo
        /// </summary>
        /// <returns>Testo</returns>
        private string GetConfiguration()
        {
            // Each entry ends with Environment.NewLine because ReadConfigurationFromFile splits on
            // that same separator. The reader also splits each line on "=" and keeps only the
            // first two pieces, so any value containing "=" is cut at its second "=" when read
            // back.
            StringBuilder strBuild = new StringBuilder();
            // Four entries describe the library version from VersionAutrDll: full SemVer,
            // major.minor.patch, commit SHA and commit date.
            strBuild.Append("SeltefenDLLSemVer=" + Dispaccio.Instance.VersionAutrDll.SemVer + Environment.NewLine);
            strBuild.Append("SeltefenDLLSemVerLite=" + Dispaccio.Instance.VersionAutrDll.MajorMinorPatch + Environment.NewLine);
            strBuild.Append("SeltefenDLLShaCommit=" + Dispaccio.Instance.VersionAutrDll.CommitSha + Environment.NewLine);
            strBuild.Append("SeltefenDLLDateCommit=" + Dispaccio.Instance.VersionAutrDll.CommitDate + Environment.NewLine);

            // ReadConfigurationFromFile reads HFirmware back. For users other than the Fentalia
            // level, it checks characters 12 to 75 of this value against the loaded firmware list.
            strBuild.Append("HFirmware=" + Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse.CodFirmware + Environment.NewLine);
            // A null read version is written as the literal text NULL, so the line always has a
            // value after "=".
            strBuild.Append("HFirmareVersion=" + (Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareReadVersion ?? "NULL") + Environment.NewLine);
            // Dates use the pattern yyyy-MM-dd with no time part.
            strBuild.Append("HFirmareDate=" + Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareReadDate.ToString("yyyy-MM-dd") + Environment.NewLine);

            strBuild.Append("HLoaderVersion=" + (Dispaccio.Instance.ViewModelOneInstance.FirmManager.LoaderReadVersion ?? "NULL") + Environment.NewLine);
            strBuild.Append("HLoaderDate=" + Dispaccio.Instance.ViewModelOneInstance.FirmManager.LoaderReadDate.ToString("yyyy-MM-dd") + Environment.NewLine);

            // The reader needs HMaskingCode for the masking and distribution check and stores it
            // back as MaskTextCodeFromFile, so this key must be present for a file to load.
            strBuild.Append("HMaskingCode=" + Dispaccio.Instance.ViewModelOneInstance.FirmManager.MaskRead.TextCode + Environment.NewLine);

            // ReadConfigurationFromFile treats a file without the HDistribution key as unreadable,
            // so this entry marks the text as a configuration.
            strBuild.Append("HDistribution=" + Dispaccio.Instance.DistributionInUse.CodDistribution + Environment.NewLine);

            strBuild.Append("HSemVer=" + Dispaccio.Instance.VersionSW.SemVer + Environment.NewLine);
            strBuild.Append("HShaCommit=" + Dispaccio.Instance.VersionSW.CommitSha + Environment.NewLine);
            strBuild.Append("HDateCommit=" + Dispaccio.Instance.VersionSW.CommitDate + Environment.NewLine);
            strBuild.Append("HKit=" + Dispaccio.Instance.ViewModelOneInstance.FirmManager.KitVersion + Environment.NewLine);
            strBuild.Append("HCodKit=" + Dispaccio.Instance.ViewModelOneInstance.FirmManager.KitCodKit + Environment.NewLine);
            // The "u" format writes the current UTC time in the universal sortable pattern
            // yyyy-MM-dd HH:mm:ssZ.
            strBuild.Append("HDateTime=" + DateTime.UtcNow.ToString("u") + Environment.NewLine);
            strBuild.Append("HPCname=" + Environment.MachineName.ToString() + Environment.NewLine);
            strBuild.Append("HPCCode=" + Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.PCCode + Environment.NewLine);
            strBuild.Append("HPCinfo=" + Dispaccio.OSFriendlyVersion + Environment.NewLine);
            strBuild.Append("HNote=" + Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.FileManagerNote + Environment.NewLine);
            strBuild.Append("HCustomerCode=" + Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.KeyCustomerCode.ToString() + Environment.NewLine);
            // The user level is written as the integer value of the enum, not its name.
            strBuild.Append("HLevel=" + ((int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel).ToString() + Environment.NewLine);
            strBuild.Append("HChipID=" + Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.KeyChipID + Environment.NewLine);
            strBuild.Append("HReadPassword=" + Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.KeyReadPassword + Environment.NewLine);
            strBuild.Append("HSwWorkingMode=" + Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode.ToString() + Environment.NewLine);

            // Each message parameter is written under its Parameter.Name. On load, the same name
            // is used to fill that parameter's ValoreFromLoadedFile.
            foreach (var mp in Dispaccio.Instance.MessageParameterList)
            {
                // The value is formatted by SELTEFENConvert.ToString. The reader stores the raw
                // string back without converting it.
                strBuild.Append(mp.Parameter.Name + "=" + SELTEFENConvert.ToString(mp.Valore) + Environment.NewLine);
            }

            // Map cells and axes follow all parameters, so the order of the text is headers,
            // parameters, maps.
            foreach (Map map in Dispaccio.Instance.Maps)
            {
                // Before export, dataToUse is replaced by a copy of dataOriginalFromEcu. The
                // exported cells are therefore the ECU values, and any unsaved edits held in
                // dataToUse are lost as a side effect of saving.
                map.dataToUse = map.dataOriginalFromEcu.Copy();

                for (int i = 0; i < map.dataToUse.Rows.Count; i++)
                {
                    for (int j = 0; j < map.dataToUse.Columns.Count; j++)
                    {
                        // The cell key is CodMap, then the row index, ".", and the column index,
                        // with no separator before the row. For a map coded M, row 2 column 3
                        // becomes M2.3. The reader rebuilds keys the same way, and M0.0 tells it
                        // that the map is present.
                        strBuild.Append(map.CodMap + i.ToString() + "." + j.ToString() + "=" + map.dataToUse.Rows[i][j].ToString() + Environment.NewLine);
                    }
                }

                // Copies of the axis dictionaries are walked by position through ElementAt, so the
                // entries come out in the dictionary's enumeration order.
                Dictionary<int, int> yAxisConversion = new Dictionary<int, int>(map.yAxisConversion);
                Dictionary<int, int> xAxisConversion = new Dictionary<int, int>(map.xAxisConversion);

                for (int i = 0; i < yAxisConversion.Count; i++) //y
                {
                    // Axis entries are keyed CodMap + "yAxisConversion" + axis key. For a map M,
                    // key 256 with value 2 is written as MyAxisConversion256=2.
                    strBuild.Append(map.CodMap + "yAxisConversion" + yAxisConversion.ElementAt(i).Key.ToString() + "=" + yAxisConversion.ElementAt(i).Value.ToString() + Environment.NewLine);
                }
                // The x axis uses the same layout with the text "xAxisConversion".
                for (int i = 0; i < xAxisConversion.Count; i++) //x
                {
                    strBuild.Append(map.CodMap + "xAxisConversion" + xAxisConversion.ElementAt(i).Key.ToString() + "=" + xAxisConversion.ElementAt(i).Value.ToString() + Environment.NewLine);
                }
            }

            return strBuild.ToString();
        }

        /// <summary>
        /// Questa funzione restisuisce un oggetto contenente la configurazione in formato testo
        /// </summary>
        /// <returns>Stream</returns>
        public MemoryStream WriteConfigurationToStream()
        {
            // The stream holds only the GetConfiguration text, without HFileName and HHASH, and is
            // not encrypted. Encoding.Default is the system ANSI code page on .NET Framework and
            // UTF-8 on .NET Core.
            return new MemoryStream(Encoding.Default.GetBytes(GetConfiguration()));
        }

        /// <summary>
        /// Questa funzione scrive la configurazione in formato testo su un file
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="IsOfficial"></param>
        public void WriteConfigurationToFile(string filePath, bool IsOfficial)
        {
            // Any existing file at the target path is removed before the new content is written.
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }

            // The CriptCom instance is built with the same argument that ReadConfigurationFromFile
            // uses when it checks and decrypts files.
            CriptCom c = new CriptCom(true);

            StringBuilder strBuild = new StringBuilder();
            strBuild.Append(GetConfiguration());
            // HFileName is the file name without the configuration extension. Replace removes the
            // extension text, then Substring starts one character after the last backslash of the
            // original path. For a path like D:\cfg\car followed by the extension, the result is
            // car. A path with no backslash gives LastIndexOf = -1, so the substring starts at 0.
            strBuild.AppendLine("HFileName=" + filePath.Replace(SELTEFENFileExtension.ConfigurationExt, string.Empty).Substring(filePath.LastIndexOf("\\") + 1));
            // A real hash is written only when the caller asks for an official file and
            // KeyUserLevel is at least 30. In every other case the HHASH key is still written,
            // with an empty value.
            if (IsOfficial && Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.KeyUserLevel >= 30)
            {
                int hash;
                using (SHA256 sha = SHA256.Create())
                {
                    // The hash is the first four bytes of the SHA-256 digest of the UTF-8 text,
                    // read as an Int32 in the machine's byte order, so it can be negative. It
                    // covers everything before the HHASH line, including HFileName.
                    hash = BitConverter.ToInt32(sha.ComputeHash(Encoding.UTF8.GetBytes(strBuild.ToString())), 0);
                }
                // The hash is written as a decimal integer, for example HHASH=-123456.
                strBuild.AppendLine(string.Format("HHASH={0}", hash));
            }
            else
            {
                strBuild.AppendLine("HHASH=");
            }
            // Only the encrypted form of the full text, with HFileName and HHASH included, is
            // written to filePath.
            File.WriteAllText(filePath, c.CriptMsg(strBuild.ToString()));

            // Questo serve solo per le prove
            if (Execution.Ver)
                File.WriteAllText(filePath.Replace(SELTEFENFileExtension.ConfigurationExt, ".txt"), strBuild.ToString());
        }

        /// <summary>
        /// Questa funzione legge la configurazione da un file
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns>Ritorna un oggeno ReadDataFile</returns>
        public EnumReadDataFile ReadConfigurationFromFile(string filePath)
        {
            // A path that does not exist returns FileNotFound without any further work.
            EnumReadDataFile ret = EnumReadDataFile.FileNotFound;

            // The test flag is cleared by the first failed compatibility check. That skips the
            // later checks and all loading, so the method returns FileNotAllowed and leaves the
            // state unchanged.
            bool test = true;
            FileInfo fi = new FileInfo(filePath);
            if (fi.Exists)
            {
                // A CriptCom built the same way as in WriteConfigurationToFile, so files from that
                // method can be decrypted here.
                CriptCom c = new CriptCom(true);

                string msg = File.ReadAllText(filePath);
                // Both encrypted and plain text are accepted; decryption runs only when IsCripted
                // reports encrypted content.
                if (c.IsCripted(msg))
                {
                    msg = c.DecriptMsg(msg);
                }

                // RemoveEmptyEntries drops blank lines. The separator must be the same
                // Environment.NewLine that the writer used.
                string[] matrShow = msg.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);

                // Files with the configuration extension are accepted. Plain .txt files are
                // accepted only when the user level is Fentalia. The extension comparison is exact
                // and case-sensitive.
                if (fi.Extension == SELTEFENFileExtension.ConfigurationExt
                    || (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel == EnumUserLevel.Fentalia && fi.Extension == ".txt"))
                {
                    // The dictionary maps each key to its value as text. Every check and every
                    // load below reads from it.
                    Dictionary<string, string> splittedLines = new Dictionary<string, string>();
                    // Lines without "=" are ignored. Only the text before the first "=" and the
                    // text between the first and second "=" are kept. A repeated key makes
                    // Dictionary.Add throw, and the exception leaves the method.
                    matrShow.ToList().ForEach(x => { if (x.Contains("=")) { string[] splittedLine = x.Split(new string[] { "=" }, StringSplitOptions.None); splittedLines.Add(splittedLine[0], splittedLine[1]); } });

                    // A file lacking HDistribution is rejected as ErrorReadingFile even if its
                    // extension was accepted.
                    if (splittedLines.ContainsKey("HDistribution"))
                    {
                        //questo controllo viene fatto solo se l'utente non è di livello produttore
                        if (test && Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel != EnumUserLevel.Fentalia)
                        {
                            // The file's HMaskingCode must match a masking whose
                            // DistributionsCodList contains the current distribution code wrapped
                            // in "#". For code D1 the search text is #D1#, so a list #D10# does
                            // not match but #D10#D1# does. A missing HMaskingCode key throws
                            // KeyNotFoundException.
                            if (Dispaccio.Instance.MaskingList.FirstOrDefault(x => x.TextCode == (splittedLines["HMaskingCode"]) && x.DistributionsCodList.Contains("#" + Dispaccio.Instance.DistributionInUse.CodDistribution + "#")) == null) //se la mascheratura non è compatibile con la distribuzione in uso esco
                            {
                                ret = EnumReadDataFile.FileNotAllowed;
                                test = false;
                            }
                        }

                        //questo controllo viene fatto solo se l'utente non è di livello produttore
                        if (test && Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel != EnumUserLevel.Fentalia)
                        {
                            // HFirmware must be present; otherwise the indexer throws
                            // KeyNotFoundException.
                            string firm = splittedLines["HFirmware"];

                            // The length check keeps Substring(12, 64) in range, since it needs at
                            // least 12 + 64 = 76 characters. Shorter firmware values skip this
                            // check and count as compatible.
                            if (firm.Length >= 76)
                            {
                                // The 64 characters starting at index 12 must appear somewhere
                                // inside the CodFirmware of at least one loaded firmware; a
                                // partial match is enough.
                                if (Dispaccio.Instance.FirmwarerList.FirstOrDefault(x => x.CodFirmware.Contains(firm.Substring(12, 64))) == null) //se il firmware corrente non esiste tra quelli caricati esco
                                {
                                    ret = EnumReadDataFile.FileNotAllowed;
                                    test = false;
                                }
                            }
                        }


                        //questo controllo viene fatto solo se l'utente non è di livello produttore
                        if (test && Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel != EnumUserLevel.Fentalia)
                        {
                            // CONTRIB stays false when the ABILMAPCNTR key is missing or cannot be
                            // converted, because the empty catch swallows the error.
                            bool CONTRIB = false;
                            try
                            {
                                CONTRIB = SELTEFENConvert.ToBoolean(splittedLines[ParametersNameList.ABILMAPCNTR.ToString()]);
                            }
                            catch { }


                            // If the file enables this feature but the menu has no contrib map,
                            // the user is shown the txt_586 message. ABIL_CONTRIB_MASK is then set
                            // to "0" in the parsed values, so the parameter loaded below receives
                            // 0 instead of the file's value.
                            if (CONTRIB && !Dispaccio.Instance.ViewModelOneInstance.MenuBtnManager.HasContribMap)
                            {
                                Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_586"), 2);

                                try
                                {
                                    // The dictionary indexer adds the key when it is missing, so
                                    // the override applies even if the file never had this entry.
                                    splittedLines[ParametersNameList.ABIL_CONTRIB_MASK.ToString()] = "0";
                                }
                                catch { }
                            }


                            // Same pattern as above: ABILBENZ defaults to false when its key is
                            // missing or cannot be converted.
                            bool ABILBENZ = false;
                            try
                            {
                                ABILBENZ = SELTEFENConvert.ToBoolean(splittedLines[ParametersNameList.ABILBENZLOWTINJGAS.ToString()]);
                            }
                            catch { }

                            // If the file enables this feature but the current ABILBENZLOWTINJGAS
                            // item does not exist, the user sees txt_587 and MINPWR_BENZ_MASK is
                            // forced to "0" before parameters are loaded.
                            if (ABILBENZ && !Dispaccio.Instance.ViewModelOneInstance.ABILBENZLOWTINJGAS.Exist)
                            {
                                Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_587"), 2);

                                try
                                {
                                    splittedLines[ParametersNameList.MINPWR_BENZ_MASK.ToString()] = "0";
                                }
                                catch { }
                            }
                        }


                        // Loading starts only after every check has passed, so a rejected file
                        // never partly changes parameters or maps.
                        if (test)
                        {
                            // Every ValoreFromLoadedFile is cleared first. A parameter missing
                            // from this file therefore ends up null, not holding a value from an
                            // earlier load.
                            foreach (Models.MessageParameter MP in Dispaccio.Instance.MessageParameterList)
                            {
                                MP.ValoreFromLoadedFile = null;
                            }


                            // Names are matched exactly and with case sensitivity against the
                            // parsed keys. This includes any values overridden by the checks
                            // above.
                            foreach (Models.MessageParameter MP in Dispaccio.Instance.MessageParameterList)
                            {
                                if (splittedLines.ContainsKey(MP.Parameter.Name))
                                {
                                    MP.ValoreFromLoadedFile = splittedLines[MP.Parameter.Name];
                                }
                            }

                            // Each map is loaded in one of three ways. If the file has its own
                            // cells, they are restored directly. If it does not, the two
                            // LineMapAJ400 variants are filled from each other's keys when
                            // MAT_RETTA_MASK is 1. Otherwise the kit defaults are used.
                            foreach (Map actualMap in Dispaccio.Instance.Maps)
                            {
                                // The map counts as present in the file when its first cell,
                                // CodMap0.0, is present.
                                if (splittedLines.ContainsKey(actualMap.CodMap + "0.0"))
                                {
                                    // The load starts from a fresh copy of the ECU data, so any
                                    // cell missing from the file keeps its ECU value.
                                    actualMap.dataToUse = actualMap.dataOriginalFromEcu.Copy();

                                    for (int i = 0; i < actualMap.dataToUse.Rows.Count; i++)
                                    {
                                        for (int j = 0; j < actualMap.dataToUse.Columns.Count; j++)
                                        {
                                            if (splittedLines.ContainsKey(actualMap.CodMap + i.ToString() + "." + j.ToString()))
                                            {
                                                // Cell text is converted with
                                                // SELTEFENConvert.ToDecimal before it is stored in
                                                // the table.
                                                actualMap.dataToUse.Rows[i][j] = SELTEFENConvert.ToDecimal(splittedLines[actualMap.CodMap + i.ToString() + "." + j.ToString()]);
                                            }
                                        }
                                    }

                                    // When yAxisConversionLength is positive, the i-th point uses
                                    // key yAxisMultiplier*i both in the dictionary and in the
                                    // file. With multiplier 128 and i = 3, that is key 384 and
                                    // file key CodMapyAxisConversion384. Otherwise the existing
                                    // i-th dictionary key receives the file entry numbered by
                                    // position i. In both cases a missing file key throws
                                    // KeyNotFoundException.
                                    for (int i = 0; i < actualMap.yAxisConversion.Count; i++) //y
                                    {
                                        if (actualMap.yAxisConversionLength > 0)
                                            actualMap.yAxisConversion[actualMap.yAxisMultiplier * i] = SELTEFENConvert.ToInt32(splittedLines[actualMap.CodMap + "yAxisConversion" + (actualMap.yAxisMultiplier * i).ToString()]);
                                        else
                                            actualMap.yAxisConversion[actualMap.yAxisConversion.ElementAt(i).Key] = SELTEFENConvert.ToInt32(splittedLines[actualMap.CodMap + "yAxisConversion" + i.ToString()]);
                                    }

                                    // The x axis follows the same two cases, using
                                    // xAxisConversionLength and xAxisMultiplier.
                                    for (int i = 0; i < actualMap.xAxisConversion.Count; i++) //x
                                    {
                                        if (actualMap.xAxisConversionLength > 0)
                                            actualMap.xAxisConversion[actualMap.xAxisMultiplier * i] = SELTEFENConvert.ToInt32(splittedLines[actualMap.CodMap + "xAxisConversion" + (actualMap.xAxisMultiplier * i).ToString()]);
                                        else
                                            actualMap.xAxisConversion[actualMap.xAxisConversion.ElementAt(i).Key] = SELTEFENConvert.ToInt32(splittedLines[actualMap.CodMap + "xAxisConversion" + i.ToString()]);
                                    }
                                }
                                else if (actualMap.CodMap == "LineMapAJ400_12X12")
                                {

                                    // The 12x12 map has no cells of its own in this file, so it is
                                    // filled from the LineMapAJ400 keys, but only when
                                    // MAT_RETTA_MASK is 1.
                                    bool matRetMask = false;
                                    try
                                    {
                                        // FirstOrDefault on the dictionary returns a default pair
                                        // with a null Value when the key is missing, so the
                                        // comparison gives false rather than throwing.
                                        matRetMask = splittedLines.FirstOrDefault(x => x.Key == "MAT_RETTA_MASK").Value == "1";
                                    }
                                    catch { }

                                    if (matRetMask)
                                    {
                                        actualMap.dataToUse = actualMap.dataOriginalFromEcu.Copy();
                                        for (int i = 0; i < actualMap.dataToUse.Rows.Count; i++)
                                        {
                                            for (int j = 0; j < actualMap.dataToUse.Columns.Count; j++)
                                            {
                                                // Cells are read from the LineMapAJ400 keys. Cells
                                                // with no matching key keep their ECU values from
                                                // the copy above.
                                                if (splittedLines.ContainsKey("LineMapAJ400" + i.ToString() + "." + j.ToString()))
                                                {
                                                    actualMap.dataToUse.Rows[i][j] = SELTEFENConvert.ToDecimal(splittedLines["LineMapAJ400" + i.ToString() + "." + j.ToString()]);
                                                }
                                            }
                                        }


                                        // The axes are rebuilt only when the source map's axis
                                        // entry 0 exists. Otherwise the current mapped axes are
                                        // kept.
                                        if (splittedLines.ContainsKey("LineMapAJ400" + "yAxisConversion" + 0.ToString()))
                                        {
                                            actualMap.yAxisMapped.Clear();
                                            actualMap.xAxisMapped.Clear();

                                            // The mapped axes are rebuilt at the even keys 0, 2,
                                            // ..., 22. Each reads the source entry at position i+1
                                            // and scales it by 128 for y and 64 for x. For i = 0,
                                            // a source yAxisConversion1 of 3 gives yAxisMapped[0]
                                            // = 384. Both series need entries 1 to 12, or the
                                            // lookup throws.
                                            for (int i = 0; i < 12; i++) //y
                                            {
                                                actualMap.yAxisMapped.Add(i * 2, SELTEFENConvert.ToInt32(splittedLines["LineMapAJ400" + "yAxisConversion" + (i + 1).ToString()]) * 128);
                                                actualMap.xAxisMapped.Add(i * 2, SELTEFENConvert.ToInt32(splittedLines["LineMapAJ400" + "xAxisConversion" + (i + 1).ToString()]) * 64);
                                            }
                                        }


                                        // Lower limits are applied after the rebuild:
                                        // xAxisMapped[2] is raised to at least 768 and
                                        // xAxisMapped[4] to at least 1024, so a value of 640
                                        // becomes 768. Keys 2 and 4 must exist, or the indexer
                                        // throws KeyNotFoundException.
                                        if (actualMap.xAxisMapped[2] <= 768)
                                        {
                                            actualMap.xAxisMapped[2] = 768;
                                        }

                                        if (actualMap.xAxisMapped[4] <= 1024)
                                        {
                                            actualMap.xAxisMapped[4] = 1024;
                                        }

                                        // Runs only after the cells and mapped axes have their
                                        // final values.
                                        actualMap.RecalcAxisConversion();
                                    }
                                    else
                                    {
                                        // With MAT_RETTA_MASK not set to 1, the map's cells and
                                        // axes come from the defaults for the kit code in use.
                                        LoadMapFromDefault(Dispaccio.Instance.ViewModelOneInstance.FirmManager.KitCodKit, actualMap, null);
                                        LoadMapAxisFromDefault(Dispaccio.Instance.ViewModelOneInstance.FirmManager.KitCodKit, actualMap);
                                    }
                                }
                                else if (actualMap.CodMap == "LineMapAJ400")
                                {
                                    // This is the reverse direction: LineMapAJ400 is filled from
                                    // the LineMapAJ400_12X12 keys when MAT_RETTA_MASK is 1.
                                    bool matRetMask = false;
                                    try
                                    {
                                        matRetMask = splittedLines.FirstOrDefault(x => x.Key == "MAT_RETTA_MASK").Value == "1";
                                    }
                                    catch { }


                                    if (matRetMask)
                                    {
                                        actualMap.dataToUse = actualMap.dataOriginalFromEcu.Copy();

                                        for (int i = 0; i < actualMap.dataToUse.Rows.Count; i++)
                                        {
                                            for (int j = 0; j < actualMap.dataToUse.Columns.Count; j++)
                                            {
                                                // Cells are read from the 12x12 keys. Positions
                                                // beyond what the source holds keep their ECU values
                                                // until the edge copy below.
                                                if (splittedLines.ContainsKey("LineMapAJ400_12X12" + i.ToString() + "." + j.ToString()))
                                                {
                                                    actualMap.dataToUse.Rows[i][j] = SELTEFENConvert.ToDecimal(splittedLines["LineMapAJ400_12X12" + i.ToString() + "." + j.ToString()]);
                                                }
                                            }
                                        }

                                        // The last row is overwritten with the row before it, then
                                        // the last column with the column before it. This makes
                                        // the final row and column repeat the edge of the loaded
                                        // data. The table needs at least two rows and two columns
                                        // for these indices to be valid.
                                        for (int i = 0; i < actualMap.dataToUse.Columns.Count; i++)
                                        {
                                            actualMap.dataToUse.Rows[actualMap.dataToUse.Rows.Count - 1][i] = actualMap.dataToUse.Rows[actualMap.dataToUse.Rows.Count - 2][i];
                                        }
                                        for (int i = 0; i < actualMap.dataToUse.Rows.Count; i++)
                                        {
                                            actualMap.dataToUse.Rows[i][actualMap.dataToUse.Columns.Count - 1] = actualMap.dataToUse.Rows[i][actualMap.dataToUse.Columns.Count - 2];
                                        }


                                        // The axes are rebuilt only when the source axis entry 0
                                        // exists. All four dictionaries are then cleared and
                                        // seeded with key 0 mapped to 0.
                                        if (splittedLines.ContainsKey("LineMapAJ400_12X12" + "yAxisConversion" + 0.ToString()))
                                        {
                                            actualMap.yAxisMapped.Clear();
                                            actualMap.xAxisMapped.Clear();
                                            actualMap.yAxisConversion.Clear();
                                            actualMap.xAxisConversion.Clear();

                                            actualMap.yAxisMapped.Add(0, 0);
                                            actualMap.xAxisMapped.Add(0, 0);
                                            actualMap.yAxisConversion.Add(0, 0);
                                            actualMap.xAxisConversion.Add(0, 0);

                                            // The scan covers every multiple of 128 from 0 to
                                            // 22784, which is 179 lookups, so the file must
                                            // contain every one of those y keys. Source value 1
                                            // fills index 1, and even values 2 to 22 fill indices
                                            // 2 to 12 (value 2k-2 goes to index k). Each index
                                            // takes the first i whose value matches. For example,
                                            // value 4 first found at i = 512 gives yAxisMapped[3]
                                            // = 512 and yAxisConversion[3] = 4. Values that never
                                            // appear leave their index absent.
                                            for (int i = 0; i < 22912; i += 128) //y
                                            {
                                                // The ContainsKey guard keeps only the first
                                                // position with a given value, so later repeats of
                                                // the same value are ignored.
                                                if (SELTEFENConvert.ToInt32(splittedLines["LineMapAJ400_12X12" + "yAxisConversion" + (i).ToString()]) == 1 && !actualMap.yAxisMapped.ContainsKey(1))
                                                {
                                                    actualMap.yAxisMapped.Add(1, i);
                                                    actualMap.yAxisConversion.Add(1, i / 128);
                                                }

                                                if (SELTEFENConvert.ToInt32(splittedLines["LineMapAJ400_12X12" + "yAxisConversion" + (i).ToString()]) == 2 && !actualMap.yAxisMapped.ContainsKey(2))
                                                {
                                                    actualMap.yAxisMapped.Add(2, i);
                                                    actualMap.yAxisConversion.Add(2, i / 128);
                                                }

                                                if (SELTEFENConvert.ToInt32(splittedLines["LineMapAJ400_12X12" + "yAxisConversion" + (i).ToString()]) == 4 && !actualMap.yAxisMapped.ContainsKey(3))
                                                {
                                                    actualMap.yAxisMapped.Add(3, i);
                                                    actualMap.yAxisConversion.Add(3, i / 128);
                                                }

                                                if (SELTEFENConvert.ToInt32(splittedLines["LineMapAJ400_12X12" + "yAxisConversion" + (i).ToString()]) == 6 && !actualMap.yAxisMapped.ContainsKey(4))
                                                {
                                                    actualMap.yAxisMapped.Add(4, i);
                                                    actualMap.yAxisConversion.Add(4, i / 128);
                                                }

                                                if (SELTEFENConvert.ToInt32(splittedLines["LineMapAJ400_12X12" + "yAxisConversion" + (i).ToString()]) == 8 && !actualMap.yAxisMapped.ContainsKey(5))
                                                {
                                                    actualMap.yAxisMapped.Add(5, i);
                                                    actualMap.yAxisConversion.Add(5, i / 128);
                                                }

                                                if (SELTEFENConvert.ToInt32(splittedLines["LineMapAJ400_12X12" + "yAxisConversion" + (i).ToString()]) == 10 && !actualMap.yAxisMapped.ContainsKey(6))
                                                {
                                                    actualMap.yAxisMapped.Add(6, i);
                                                    actualMap.yAxisConversion.Add(6, i / 128);
                                                }

                                                if (SELTEFENConvert.ToInt32(splittedLines["LineMapAJ400_12X12" + "yAxisConversion" + (i).ToString()]) == 12 && !actualMap.yAxisMapped.ContainsKey(7))
                                                {
                                                    actualMap.yAxisMapped.Add(7, i);
                                                    actualMap.yAxisConversion.Add(7, i / 128);
                                                }

                                                if (SELTEFENConvert.ToInt32(splittedLines["LineMapAJ400_12X12" + "yAxisConversion" + (i).ToString()]) == 14 && !actualMap.yAxisMapped.ContainsKey(8))
                                                {
                                                    actualMap.yAxisMapped.Add(8, i);
                                                    actualMap.yAxisConversion.Add(8, i / 128);
                                                }

                                                if (SELTEFENConvert.ToInt32(splittedLines["LineMapAJ400_12X12" + "yAxisConversion" + (i).ToString()]) == 16 && !actualMap.yAxisMapped.ContainsKey(9))
                                                {
                                                    actualMap.yAxisMapped.Add(9, i);
                                                    actualMap.yAxisConversion.Add(9, i / 128);
                                                }

                                                if (SELTEFENConvert.ToInt32(splittedLines["LineMapAJ400_12X12" + "yAxisConversion" + (i).ToString()]) == 18 && !actualMap.yAxisMapped.ContainsKey(10))
                                                {
                                                    actualMap.yAxisMapped.Add(10, i);
                                                    actualMap.yAxisConversion.Add(10, i / 128);
                                                }

                                                if (SELTEFENConvert.ToInt32(splittedLines["LineMapAJ400_12X12" + "yAxisConversion" + (i).ToString()]) == 20 && !actualMap.yAxisMapped.ContainsKey(11))
                                                {
                                                    actualMap.yAxisMapped.Add(11, i);
                                                    actualMap.yAxisConversion.Add(11, i / 128);
                                                }

                                                if (SELTEFENConvert.ToInt32(splittedLines["LineMapAJ400_12X12" + "yAxisConversion" + (i).ToString()]) == 22 && !actualMap.yAxisMapped.ContainsKey(12))
                                                {
                                                    actualMap.yAxisMapped.Add(12, i);
                                                    actualMap.yAxisConversion.Add(12, i / 128);
                                                }
                                            }

                                            // The x axis repeats the same table with step 64 over
                                            // 0 to 8064, which is 127 lookups. Its conversion is
                                            // i/64, so value 2 first found at i = 192 gives
                                            // xAxisMapped[2] = 192 and xAxisConversion[2] = 3.
                                            for (int i = 0; i < 8128; i += 64) //x
                                            {
                                                if (SELTEFENConvert.ToInt32(splittedLines["LineMapAJ400_12X12" + "xAxisConversion" + (i).ToString()]) == 1 && !actualMap.xAxisMapped.ContainsKey(1))
                                                {
                                                    actualMap.xAxisMapped.Add(1, i);
                                                    actualMap.xAxisConversion.Add(1, i / 64);
                                                }

                                                if (SELTEFENConvert.ToInt32(splittedLines["LineMapAJ400_12X12" + "xAxisConversion" + (i).ToString()]) == 2 && !actualMap.xAxisMapped.ContainsKey(2))
                                                {
                                                    actualMap.xAxisMapped.Add(2, i);
                                                    actualMap.xAxisConversion.Add(2, i / 64);
                                                }

                                                if (SELTEFENConvert.ToInt32(splittedLines["LineMapAJ400_12X12" + "xAxisConversion" + (i).ToString()]) == 4 && !actualMap.xAxisMapped.ContainsKey(3))
                                                {
                                                    actualMap.xAxisMapped.Add(3, i);
                                                    actualMap.xAxisConversion.Add(3, i / 64);
                                                }

                                                if (SELTEFENConvert.ToInt32(splittedLines["LineMapAJ400_12X12" + "xAxisConversion" + (i).ToString()]) == 6 && !actualMap.xAxisMapped.ContainsKey(4))
                                                {
                                                    actualMap.xAxisMapped.Add(4, i);
                                                    actualMap.xAxisConversion.Add(4, i / 64);
                                                }

                                                if (SELTEFENConvert.ToInt32(splittedLines["LineMapAJ400_12X12" + "xAxisConversion" + (i).ToString()]) == 8 && !actualMap.xAxisMapped.ContainsKey(5))
                                                {
                                                    actualMap.xAxisMapped.Add(5, i);
                                                    actualMap.xAxisConversion.Add(5, i / 64);
                                                }

                                                if (SELTEFENConvert.ToInt32(splittedLines["LineMapAJ400_12X12" + "xAxisConversion" + (i).ToString()]) == 10 && !actualMap.xAxisMapped.ContainsKey(6))
                                                {
                                                    actualMap.xAxisMapped.Add(6, i);
                                                    actualMap.xAxisConversion.Add(6, i / 64);
                                                }

                                                if (SELTEFENConvert.ToInt32(splittedLines["LineMapAJ400_12X12" + "xAxisConversion" + (i).ToString()]) == 12 && !actualMap.xAxisMapped.ContainsKey(7))
                                                {
                                                    actualMap.xAxisMapped.Add(7, i);
                                                    actualMap.xAxisConversion.Add(7, i / 64);
                                                }

                                                if (SELTEFENConvert.ToInt32(splittedLines["LineMapAJ400_12X12" + "xAxisConversion" + (i).ToString()]) == 14 && !actualMap.xAxisMapped.ContainsKey(8))
                                                {
                                                    actualMap.xAxisMapped.Add(8, i);
                                                    actualMap.xAxisConversion.Add(8, i / 64);
                                                }

                                                if (SELTEFENConvert.ToInt32(splittedLines["LineMapAJ400_12X12" + "xAxisConversion" + (i).ToString()]) == 16 && !actualMap.xAxisMapped.ContainsKey(9))
                                                {
                                                    actualMap.xAxisMapped.Add(9, i);
                                                    actualMap.xAxisConversion.Add(9, i / 64);
                                                }

                                                if (SELTEFENConvert.ToInt32(splittedLines["LineMapAJ400_12X12" + "xAxisConversion" + (i).ToString()]) == 18 && !actualMap.xAxisMapped.ContainsKey(10))
                                                {
                                                    actualMap.xAxisMapped.Add(10, i);
                                                    actualMap.xAxisConversion.Add(10, i / 64);
                                                }

                                                if (SELTEFENConvert.ToInt32(splittedLines["LineMapAJ400_12X12" + "xAxisConversion" + (i).ToString()]) == 20 && !actualMap.xAxisMapped.ContainsKey(11))
                                                {
                                                    actualMap.xAxisMapped.Add(11, i);
                                                    actualMap.xAxisConversion.Add(11, i / 64);
                                                }

                                                if (SELTEFENConvert.ToInt32(splittedLines["LineMapAJ400_12X12" + "xAxisConversion" + (i).ToString()]) == 22 && !actualMap.xAxisMapped.ContainsKey(12))
                                                {
                                                    actualMap.xAxisMapped.Add(12, i);
                                                    actualMap.xAxisConversion.Add(12, i / 64);
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Without MAT_RETTA_MASK set to 1, this map also falls
                                        // back to the kit defaults for both cells and axes.
                                        LoadMapFromDefault(Dispaccio.Instance.ViewModelOneInstance.FirmManager.KitCodKit, actualMap, null);
                                        LoadMapAxisFromDefault(Dispaccio.Instance.ViewModelOneInstance.FirmManager.KitCodKit, actualMap);
                                    }
                                }
                                else
                                {
                                    // Any other map absent from the file is reset to the kit
                                    // defaults, not left with its earlier data.
                                    LoadMapFromDefault(Dispaccio.Instance.ViewModelOneInstance.FirmManager.KitCodKit, actualMap, null);
                                    LoadMapAxisFromDefault(Dispaccio.Instance.ViewModelOneInstance.FirmManager.KitCodKit, actualMap);
                                }
                            }

                            // The file's firmware and masking codes are stored only after all maps
                            // are loaded, and only on this successful path.
                            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.FirmwareCodeFromFile = splittedLines["HFirmware"];
                            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.MaskTextCodeFromFile = splittedLines["HMaskingCode"];

                            // Completed is set only here, after both checks and loading have
                            // finished without an exception.
                            ret = EnumReadDataFile.Completed;
                        }
                    }
                    else
                    {
                        // The extension was accepted, but the text had no HDistribution key.
                        ret = EnumReadDataFile.ErrorReadingFile;
                    }
                }
                else
                {
                    // The extension is not accepted for the current user level.
                    ret = EnumReadDataFile.ErrorReadingFile;
                }
            }

            // The returned value is FileNotFound, FileNotAllowed, ErrorReadingFile or Completed.
            // Only Completed means parameters and maps were changed.
            return ret;
        }
    }
}
