/*
 * Turns the application's current state into flat key=value text and reads that text back into
 * parameters and maps. GetConfiguration builds the text from the shared Dispaccio instance. It
 * writes version and header lines first, then every message parameter, then every map cell and
 * axis-conversion entry. WriteConfigurationToFile adds HFileName and HHASH lines, encrypts the
 * text with CriptCom and writes it to disk, while WriteConfigurationToStream returns the plain
 * text. ReadConfigurationFromFile decrypts if needed, builds a key dictionary and runs the
 * masking, firmware and feature checks before it writes anything into MessageParameterList and
 * Maps.
 */
using Seltefen.Models;
using Seltefen.Priv;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Seltefen.Common
{
    public partial class Shared
    {
        #region Private Methods

        /// <summary>
        /// Builds the whole configuration text, one "key=value" line per entry, each ended by
        /// Environment.NewLine. The order is version lines, header lines, message parameters, then
        /// maps. It reads global state only through Dispaccio.Instance. It has one side effect:
        /// every map's dataToUse is replaced with a fresh ECU copy, so the exported cells are the
        /// ECU originals, not in-memory edits. Both writer methods start from this text, and
        /// ReadConfigurationFromFile parses the same key shapes back.
        /// </summary>
        private string GetConfiguration()
        {
            StringBuilder result = new StringBuilder();
            // The first four lines describe the DLL version from VersionAutrDll. The H-prefixed
            // lines after them come from the firmware manager, distribution, software version and
            // application status.
            result.Append($@"SeltefenDLLSemVer=" + Dispaccio.Instance.VersionAutrDll.SemVer + Environment.NewLine);
            result.Append($@"SeltefenDLLSemVerLite=" + Dispaccio.Instance.VersionAutrDll.MajorMinorPatch + Environment.NewLine);
            result.Append($@"SeltefenDLLShaCommit=" + Dispaccio.Instance.VersionAutrDll.CommitSha + Environment.NewLine);
            result.Append($@"SeltefenDLLDateCommit=" + Dispaccio.Instance.VersionAutrDll.CommitDate + Environment.NewLine);

            result.Append($@"HFirmware=" + Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse.CodFirmware + Environment.NewLine);
            // Missing firmware or loader versions are written as the literal NULL, so these lines
            // never have an empty value. The two dates use a fixed yyyy-MM-dd pattern.
            result.Append($@"HFirmareVersion=" + (Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareReadVersion ?? "NULL") + Environment.NewLine);
            result.Append($@"HFirmareDate=" + Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareReadDate.ToString("yyyy-MM-dd") + Environment.NewLine);
            result.Append($@"HLoaderVersion=" + (Dispaccio.Instance.ViewModelOneInstance.FirmManager.LoaderReadVersion ?? "NULL") + Environment.NewLine);
            result.Append($@"HLoaderDate=" + Dispaccio.Instance.ViewModelOneInstance.FirmManager.LoaderReadDate.ToString("yyyy-MM-dd") + Environment.NewLine);
            result.Append($@"HMaskingCode=" + Dispaccio.Instance.ViewModelOneInstance.FirmManager.MaskRead.TextCode + Environment.NewLine);
            result.Append($@"HDistribution=" + Dispaccio.Instance.DistributionInUse.CodDistribution + Environment.NewLine);
            result.Append($@"HSemVer=" + Dispaccio.Instance.VersionSW.SemVer + Environment.NewLine);
            result.Append($@"HShaCommit=" + Dispaccio.Instance.VersionSW.CommitSha + Environment.NewLine);
            result.Append($@"HDateCommit=" + Dispaccio.Instance.VersionSW.CommitDate + Environment.NewLine);
            result.Append($@"HKit=" + Dispaccio.Instance.ViewModelOneInstance.FirmManager.KitVersion + Environment.NewLine);
            result.Append($@"HCodKit=" + Dispaccio.Instance.ViewModelOneInstance.FirmManager.KitCodKit + Environment.NewLine);
            // The timestamp uses UtcNow with the "u" universal sortable pattern, so it reads as
            // yyyy-MM-dd HH:mm:ssZ whatever the local time zone.
            result.Append($@"HDateTime=" + DateTime.UtcNow.ToString("u") + Environment.NewLine);
            result.Append($@"HPCname=" + Environment.MachineName.ToString() + Environment.NewLine);
            result.Append($@"HPCCode=" + Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.PCCode + Environment.NewLine);
            result.Append($@"HPCinfo=" + Dispaccio.OSFriendlyVersion + Environment.NewLine);
            result.Append($@"HNote=" + Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.FileManagerNote + Environment.NewLine);
            result.Append($@"HCustomerCode=" + Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.KeyCustomerCode.ToString() + Environment.NewLine);
            // The user level is written as the enum's integer value, not its name.
            result.Append($@"HLevel=" + ((int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel).ToString() + Environment.NewLine);
            result.Append($@"HChipID=" + Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.KeyChipID + Environment.NewLine);
            result.Append($@"HReadPassword=" + Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.KeyReadPassword + Environment.NewLine);
            result.Append($@"HSwWorkingMode=" + Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode.ToString() + Environment.NewLine);

            //MessageParameters
            foreach (var mparitem in Dispaccio.Instance.MessageParameterList)
            {
                // Each message parameter is written under its Parameter.Name. The reader matches
                // parameters by that same name, so names must be unique, must not contain "=", and
                // must not clash with any other key for a value to come back.
                result.Append(mparitem.Parameter.Name + $@"=" + SELTEFENConvert.ToString(mparitem.Valore) + Environment.NewLine);
            }

            //Maps
            foreach (var item in Dispaccio.Instance.Maps)
            {
                // Resets the working table to a fresh copy of the ECU data before exporting. As a
                // result the exported cells are always the ECU values, and any edits held in
                // dataToUse are discarded.
                item.dataToUse = item.dataOriginalFromEcu.Copy();

                for (int rowCont = 0; rowCont < item.dataToUse.Rows.Count; rowCont++)
                {
                    for (int colCont = 0; colCont < item.dataToUse.Columns.Count; colCont++)
                    {
                        // A cell key is CodMap followed directly by row.column. For example, map
                        // "K" at row 2, column 3 gives "K2.3=...". The reader builds the same key
                        // and uses CodMap plus "0.0" to detect whether a map is in the file.
                        result.Append($@"{item.CodMap}" + rowCont.ToString() + "." + colCont.ToString() + $@"=" + item.dataToUse.Rows[rowCont][colCont].ToString() + Environment.NewLine);
                    }
                }

                // The axis dictionaries are copied before iterating, and each entry is written
                // under its actual key. For example, key 256 with value 2 becomes
                // "CodMapyAxisConversion256=2".
                Dictionary<int, int> yAxisSave = new Dictionary<int, int>(item.yAxisConversion);
                Dictionary<int, int> xAxisSave = new Dictionary<int, int>(item.xAxisConversion);

                for (int cont = 0; cont < yAxisSave.Count; cont++)
                {
                    result.Append($@"{item.CodMap}yAxisConversion" + yAxisSave.ElementAt(cont).Key.ToString() + $@"=" + yAxisSave.ElementAt(cont).Value.ToString() + Environment.NewLine);
                }

                for (int cont = 0; cont < xAxisSave.Count; cont++)
                {
                    result.Append($@"{item.CodMap}xAxisConversion" + xAxisSave.ElementAt(cont).Key.ToString() + $@"=" + xAxisSave.ElementAt(cont).Value.ToString() + Environment.NewLine);
                }

            }

            return result.ToString();
        }

        #endregion


        #region Public Methods

        /// <summary>
        /// Returns the GetConfiguration text without HFileName, HHASH or CriptCom encryption. The
        /// stream starts at position 0 and wraps a fixed byte array, so it cannot grow.
        /// </summary>
        public MemoryStream WriteConfigurationToStream()
        {
            return new MemoryStream(Encoding.Default.GetBytes(GetConfiguration()));
        }

        /// <summary>
        /// The HHASH of an official configuration file: the first four bytes of the SHA-256 of its
        /// text without the HHASH line.
        /// </summary>
        public static int ConfigurationHash(string text)
        {
            // BitConverter reads the first four digest bytes in the machine's byte order, so the
            // hash can be negative and is written as a signed decimal. Callers must pass exactly
            // the text that came before the HHASH line, including that text's trailing newline.
            return BitConverter.ToInt32(SHA256.HashData(Encoding.UTF8.GetBytes(text)), 0);
        }

        /// <summary>
        /// Writes an encrypted configuration file made of the GetConfiguration text followed by
        /// HFileName and HHASH, so HHASH is always the last line. Any existing file at filePath is
        /// deleted first. Through GetConfiguration, this call also resets each map's dataToUse.
        /// </summary>
        public void WriteConfigurationToFile(string filePath, bool IsOfficial)
        {

            if (File.Exists(filePath)) { File.Delete(filePath); }

            StringBuilder result = new StringBuilder();
            result.Append(GetConfiguration());

            // HFileName is the path with the configuration extension removed, cut after the last
            // backslash. The index comes from the original path. When the extension appears only
            // at the end, the positions before it do not move, so the index still points at the
            // start of the name; for example, C:\cfg\car plus the extension yields car.
            result.AppendLine("HFileName=" + filePath.Replace(SELTEFENFileExtension.ConfigurationExt, string.Empty).Substring(filePath.LastIndexOf("\\") + 1));
            // The hash is computed only when the caller asks for an official file and KeyUserLevel
            // is at least 30. It covers all text appended so far, including the HFileName line and
            // its newline, so a checker must hash everything before the HHASH line exactly.
            if (IsOfficial && Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.KeyUserLevel >= 30)
            {
                result.AppendLine($"HHASH={ConfigurationHash(result.ToString())}");
            }
            else
            {
                // Non-official files still get an HHASH line, with an empty value, so the line
                // layout matches that of official files.
                result.AppendLine($"HHASH=");
            }

            // Only the CriptCom-encrypted text goes into the file. ReadConfigurationFromFile
            // detects it with IsCripted and decrypts it.
            File.WriteAllText(filePath, CriptCom.CriptMsg(result.ToString()));

            // When Execution.Ver is set, a plain-text copy is also written beside the file, with
            // .txt in place of the extension. ReadConfigurationFromFile accepts such .txt files
            // only at the Fentalia user level.
            if (Execution.Ver) { File.WriteAllText(filePath.Replace(SELTEFENFileExtension.ConfigurationExt, ".txt"), result.ToString()); }
        }

        /// <summary>
        /// Loads a configuration file into application state and returns a result code.
        /// FileNotFound means the path does not exist. ErrorReadingFile means the extension is not
        /// accepted or the HDistribution key is absent. FileNotAllowed means a masking or firmware
        /// check failed, and Completed means the load went through. All checks run before
        /// parameters or maps are touched, so a rejected file leaves them unchanged. A required key
        /// that is missing, or a value that fails to convert, throws instead of producing a code.
        /// </summary>
        public EnumReadDataFile ReadConfigurationFromFile(string filePath)
        {
            EnumReadDataFile result = EnumReadDataFile.FileNotFound;
            // result_is_OK gates each later check and the load step. Once a check sets it to
            // false, result stays FileNotAllowed and nothing further runs.
            bool result_is_OK = true;

            FileInfo fileInfo = new FileInfo(filePath);

            if (fileInfo.Exists)
            {
                string fileText = File.ReadAllText(filePath);

                // Both plain and encrypted content are accepted, so the .txt copy written by
                // WriteConfigurationToFile can also be read back.
                if (CriptCom.IsCripted(fileText)) { fileText = CriptCom.DecriptMsg(fileText); }

                // Lines are split on Environment.NewLine, the same separator the writer uses, and
                // blank lines are dropped.
                string[] linesArray = fileText.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                // The extension comparison is an exact, case-sensitive string match.
                if (fileInfo.Extension == SELTEFENFileExtension.ConfigurationExt ||
                    (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel == EnumUserLevel.Fentalia && fileInfo.Extension == ".txt"))

                {
                    Dictionary<string, string> splittedLines = new Dictionary<string, string>();

                    // Only lines containing "=" are kept. Each is split on every "=" and only the
                    // first two parts are used, so text after a second "=" is lost. A repeated key
                    // makes Dictionary.Add throw, which aborts the read.
                    linesArray.ToList().ForEach(x => { if (x.Contains("=")) { string[] keyval = x.Split(new[] { "=" }, StringSplitOptions.None); splittedLines.Add(keyval[0], keyval[1]); } });

                    // HDistribution only has to be present; its value is not compared here. HHASH
                    // is parsed like any other line but is not checked by this method.
                    if (splittedLines.ContainsKey("HDistribution"))
                    {
                        // Users at the Fentalia level skip this check and the three that follow.
                        // For everyone else, HMaskingCode must be present or the indexer throws.
                        if (result_is_OK && Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel != EnumUserLevel.Fentalia)
                        {
                            // The file's masking code must match a MaskingList entry whose
                            // DistributionsCodList contains the current distribution code wrapped
                            // in "#". The delimiters make only a whole code match: "#12#" is found
                            // in "#5#12#" but not in "#112#".
                            if (Dispaccio.Instance.MaskingList.FirstOrDefault(x => x.TextCode == splittedLines["HMaskingCode"] && x.DistributionsCodList.Contains("#" + Dispaccio.Instance.DistributionInUse.CodDistribution + "#")) == null)
                            {
                                result = EnumReadDataFile.FileNotAllowed;
                                result_is_OK = false;
                            }
                        }

                        if (result_is_OK && Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel != EnumUserLevel.Fentalia)
                        {
                            // The firmware code is checked only when it has at least 76
                            // characters. In that case, the 64 characters starting at index 12
                            // must occur within the CodFirmware of some FirmwarerList entry,
                            // otherwise the file is rejected. Shorter codes pass unchecked.
                            string checkFirmware = splittedLines["HFirmware"];

                            if (checkFirmware.Length < 76)
                            {
                                //nothing
                            }
                            else if (Dispaccio.Instance.FirmwarerList.FirstOrDefault(x => x.CodFirmware.Contains(checkFirmware.Substring(12, 64))) == null)
                            {
                                result = EnumReadDataFile.FileNotAllowed;
                                result_is_OK = false;
                            }
                            else
                            {
                                Firmware ff = Dispaccio.Instance.FirmwarerList.LastOrDefault(x => x.CodFirmware.Contains(checkFirmware.Substring(12, 64)));
                            }
                        }


                        if (result_is_OK && Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel != EnumUserLevel.Fentalia)
                        {
                            bool isContribRequired = false;
                            try
                            {
                                // If ABILMAPCNTR is missing or does not convert, the flag stays
                                // false and this check passes without notice.
                                isContribRequired = SELTEFENConvert.ToBoolean(splittedLines["ABILMAPCNTR"]);

                            }
                            catch
                            {
                                //do nothing
                            }
                            if (isContribRequired && !Dispaccio.Instance.ViewModelOneInstance.MenuBtnManager.HasContribMap)
                            {
                                // The file is still loaded after the user is told.
                                // ABIL_CONTRIB_MASK is forced to "0" in the parsed lines, and the
                                // dictionary indexer adds the key if it is absent. The parameter
                                // load below then takes 0 instead of the file's value.
                                Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_586"), 2);
                                try
                                {
                                    splittedLines["ABIL_CONTRIB_MASK"] = "0";
                                }
                                catch
                                {
                                    //do nothing
                                }
                            }
                        }

                        if (result_is_OK && Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel != EnumUserLevel.Fentalia)
                        {
                            bool isContribPressureRequired = false;
                            try
                            {
                                // Follows the same pattern for ABILBENZLOWTINJGAS. If the file
                                // requires it but the ABILBENZLOWTINJGAS element does not exist, a
                                // message is shown and MINPWR_BENZ_MASK is forced to "0".
                                isContribPressureRequired = SELTEFENConvert.ToBoolean(splittedLines["ABILBENZLOWTINJGAS"]);

                            }
                            catch
                            {
                                //do nothing
                            }
                            if (isContribPressureRequired && !Dispaccio.Instance.ViewModelOneInstance.ABILBENZLOWTINJGAS.Exist)
                            {
                                Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_587"), 2);
                                try
                                {
                                    splittedLines["MINPWR_BENZ_MASK"] = "0";
                                }
                                catch
                                {
                                    //do nothing
                                }
                            }
                        }

                        if (result_is_OK)
                        {
                            // Every ValoreFromLoadedFile is cleared first, so parameters absent
                            // from this file end up null instead of keeping a value from an
                            // earlier load.
                            foreach (var item in Dispaccio.Instance.MessageParameterList) { item.ValoreFromLoadedFile = null; }

                            foreach (var item in Dispaccio.Instance.MessageParameterList)
                            {
                                if (splittedLines.ContainsKey(item.Parameter.Name)) { item.ValoreFromLoadedFile = splittedLines[item.Parameter.Name]; }
                            }

                            foreach (var item in Dispaccio.Instance.Maps)
                            {
                                if (splittedLines.ContainsKey(item.CodMap + "0.0")) //Se c'č la prima cella di questa mappa, scorro tutti gli assi e le celle
                                {

                                    // Cells start from a fresh ECU copy, so cells missing from the
                                    // file keep their ECU value, while cells present in the file
                                    // are parsed as decimals.
                                    item.dataToUse = item.dataOriginalFromEcu.Copy();

                                    for (int rowCont = 0; rowCont < item.dataToUse.Rows.Count; rowCont++)
                                    {
                                        for (int colCont = 0; colCont < item.dataToUse.Columns.Count; colCont++)
                                        {
                                            if (splittedLines.ContainsKey($@"{item.CodMap}" + rowCont.ToString() + "." + colCont.ToString()))
                                            {
                                                item.dataToUse.Rows[rowCont][colCont] = SELTEFENConvert.ToDecimal(splittedLines[$@"{item.CodMap}" + rowCont.ToString() + "." + colCont.ToString()]);
                                            }
                                        }
                                    }

                                    // Axis entries are overwritten in place, so the key set and
                                    // Count stay those of the ECU map. With yAxisConversionLength
                                    // > 0, the key is yAxisMultiplier times the index; for
                                    // example, multiplier 128 at index 2 reads
                                    // "CodMapyAxisConversion256" into key 256. Otherwise the
                                    // index-th existing key gets the value stored under the plain
                                    // index. Every file key read here must exist or the indexer
                                    // throws.
                                    for (int cont = 0; cont < item.yAxisConversion.Count; cont++)
                                    {
                                        if (item.yAxisConversionLength > 0)
                                        {
                                            item.yAxisConversion[item.yAxisMultiplier * cont] = SELTEFENConvert.ToInt32(splittedLines[$@"{item.CodMap}" + "yAxisConversion" + (item.yAxisMultiplier * cont).ToString()]);
                                        }
                                        else
                                        {
                                            item.yAxisConversion[item.yAxisConversion.Keys.ElementAt(cont)] = SELTEFENConvert.ToInt32(splittedLines[$@"{item.CodMap}" + "yAxisConversion" + cont.ToString()]);
                                        }
                                    }

                                    // The x axis follows the same two rules, using
                                    // xAxisConversionLength and xAxisMultiplier.
                                    for (int cont = 0; cont < item.xAxisConversion.Count; cont++)
                                    {
                                        if (item.xAxisConversionLength > 0)
                                        {
                                            item.xAxisConversion[item.xAxisMultiplier * cont] = SELTEFENConvert.ToInt32(splittedLines[$@"{item.CodMap}" + "xAxisConversion" + (item.xAxisMultiplier * cont).ToString()]);
                                        }
                                        else
                                        {
                                            item.xAxisConversion[item.xAxisConversion.Keys.ElementAt(cont)] = SELTEFENConvert.ToInt32(splittedLines[$@"{item.CodMap}" + "xAxisConversion" + cont.ToString()]);
                                        }
                                    }
                                }
                                else if (item.CodMap == "LineMapAJ400_12X12") //caso di mappe con 12X12 che non erano previste SINO ALLE VERISONI 1.6.12
                                {
                                    // The file has no cells of its own for this map. If
                                    // MAT_RETTA_MASK is "1", the cells come from the LineMapAJ400
                                    // entries; otherwise the map and its axes are reset from the
                                    // kit defaults.
                                    bool isCaldevia = false;

                                    try
                                    { isCaldevia = splittedLines.Where(x => x.Key == "MAT_RETTA_MASK").FirstOrDefault().Value == "1"; } catch { }

                                    if (isCaldevia)
                                    {
                                        item.dataToUse = item.dataOriginalFromEcu.Copy();

                                        for (int rowCont = 0; rowCont < item.dataToUse.Rows.Count; rowCont++)
                                        {
                                            for (int colCont = 0; colCont < item.dataToUse.Columns.Count; colCont++)
                                            {
                                                // Cells are looked up under the LineMapAJ400 key
                                                // names. Positions the file does not store keep the
                                                // value from the ECU copy.
                                                if (splittedLines.ContainsKey($@"LineMapAJ400" + rowCont.ToString() + "." + colCont.ToString()))
                                                {
                                                    item.dataToUse.Rows[rowCont][colCont] = SELTEFENConvert.ToDecimal(splittedLines[$@"LineMapAJ400" + rowCont.ToString() + "." + colCont.ToString()]);
                                                }
                                            }
                                        }

                                        #region caso di CALDEVIA con 12X12: assi mappati PRIMA DELLA VERISONE 1.6.12
                                        // Axes are rebuilt only when the file holds LineMapAJ400
                                        // axis entries; index 0 serves only as the presence
                                        // marker. File indexes 1 to 12 are read and stored under
                                        // keys 0, 2, ..., 22, with y scaled by 128 and x by 64.
                                        // For example, a yAxisConversion1 of 3 gives
                                        // yAxisMapped[0] = 384.
                                        if (splittedLines.ContainsKey($@"LineMapAJ400" + "yAxisConversion" + 0))
                                        {
                                            item.yAxisMapped.Clear();
                                            item.xAxisMapped.Clear();

                                            for (int axisCont = 0; axisCont < 12; axisCont++)
                                            {
                                                item.yAxisMapped.Add(axisCont * 2, SELTEFENConvert.ToInt32(splittedLines[$@"LineMapAJ400" + "yAxisConversion" + (axisCont + 1).ToString()]) * 128);
                                                item.xAxisMapped.Add(axisCont * 2, SELTEFENConvert.ToInt32(splittedLines[$@"LineMapAJ400" + "xAxisConversion" + (axisCont + 1).ToString()]) * 64);
                                            }
                                        }
                                        #endregion

                                        // The x entries at keys 2 and 4 are raised to at least 768
                                        // and 1024: a stored 512 at key 2 becomes 768, while 900
                                        // stays. These floors apply even when the axes were not
                                        // rebuilt above, so keys 2 and 4 must already exist in
                                        // xAxisMapped.
                                        if (item.xAxisMapped[2] <= 768) { item.xAxisMapped[2] = 768; }
                                        if (item.xAxisMapped[4] <= 1024) { item.xAxisMapped[4] = 1024; }

                                        // Runs only once the mapped axes and their floors are
                                        // final.
                                        item.RecalcAxisConversion();
                                    }
                                    else
                                    {
                                        // Both the cells and the axes come from the defaults for
                                        // the current kit code.
                                        LoadMapFromDefault(Dispaccio.Instance.ViewModelOneInstance.FirmManager.KitCodKit, item);
                                        LoadMapAxisFromDefault(Dispaccio.Instance.ViewModelOneInstance.FirmManager.KitCodKit, item);
                                    }
                                }

                                else if (item.CodMap == "LineMapAJ400") //caso di mappa con 8X8 diversa dal 12X12 (cio? percorsi lineari non caldevia) che non erano previste SINO ALLE VERISONI 1.6.12
                                {
                                    // The same MAT_RETTA_MASK test decides between loading from
                                    // the LineMapAJ400_12X12 entries and using the kit defaults.
                                    bool isCaldevia = false;

                                    try
                                    { isCaldevia = splittedLines.Where(x => x.Key == "MAT_RETTA_MASK").FirstOrDefault().Value == "1"; } catch { }

                                    if (isCaldevia)
                                    {
                                        item.dataToUse = item.dataOriginalFromEcu.Copy();

                                        for (int rowCont = 0; rowCont < item.dataToUse.Rows.Count; rowCont++)
                                        {
                                            for (int colCont = 0; colCont < item.dataToUse.Columns.Count; colCont++)
                                            {
                                                // Cells are read from the LineMapAJ400_12X12 keys
                                                // for every position the target table has.
                                                if (splittedLines.ContainsKey($@"LineMapAJ400_12X12" + rowCont.ToString() + "." + colCont.ToString()))
                                                {
                                                    item.dataToUse.Rows[rowCont][colCont] = SELTEFENConvert.ToDecimal(splittedLines[$@"LineMapAJ400_12X12" + rowCont.ToString() + "." + colCont.ToString()]);
                                                }
                                            }
                                        }

                                        //Completo anche l'ultima riga perč nei KIT per linea non caldevia ? predisposta solo per 8x8
                                        for (int cellCount = 0; cellCount < (item.dataToUse.Columns.Count); cellCount++)
                                        {
                                            // The last row is copied from the row before it, and
                                            // afterwards the last column from the column before
                                            // it. Because rows go first, the bottom-right cell
                                            // ends up with the value originally at the
                                            // second-to-last row and column. The table needs at
                                            // least two rows and two columns.
                                            item.dataToUse.Rows[item.dataToUse.Rows.Count - 1][cellCount] = item.dataToUse.Rows[item.dataToUse.Rows.Count - 2][cellCount];
                                        }

                                        for (int rowCount = 0; rowCount < item.dataToUse.Rows.Count; rowCount++)
                                        {
                                            item.dataToUse.Rows[rowCount][item.dataToUse.Columns.Count - 1] = item.dataToUse.Rows[rowCount][item.dataToUse.Columns.Count - 2];
                                        }

                                        #region caso di LINEE NON  CALDEVIA con 12X12: assi mappati PRIMA DELLA VERISONE 1.6.12
                                        // When the file holds LineMapAJ400_12X12 axis entries, all
                                        // four axis dictionaries are cleared and rebuilt, with
                                        // slot 0 mapped to 0.
                                        if (splittedLines.ContainsKey($@"LineMapAJ400_12X12" + "yAxisConversion" + 0))
                                            {
                                            item.yAxisMapped.Clear();
                                            item.xAxisMapped.Clear();
                                            item.yAxisConversion.Clear();
                                            item.xAxisConversion.Clear();

                                            item.yAxisMapped.Add(0, 0);
                                            item.xAxisMapped.Add(0, 0);
                                            item.yAxisConversion.Add(0, 0);
                                            item.xAxisConversion.Add(0, 0);

                                            //Ogni mapped axis č per forza multiplo di 128 quindi in caso di 12x12 sono per forza 0; 128; 256; 512; 768; 1024; .....
                                            //la conversione (divisore 128) č 0; 1; 2; 4; 6; 8; .....
                                            for (int i = 0; i < 22912; i += 128)
                                            {
                                                // For each multiple of 128 up to 22784, the stored
                                                // value is compared with 1, 2, 4, 6, ... 22. The
                                                // first position holding each value fills slots 1 to
                                                // 12, with the position as the mapped value and
                                                // position / 128 as the conversion. For example, if
                                                // 512 is the first key holding 4, slot 3 gets mapped
                                                // 512 and conversion 4. Every key in the range must
                                                // exist or the indexer throws, and a value never
                                                // found leaves its slot missing.
                                                if (SELTEFENConvert.ToInt32(splittedLines[$@"LineMapAJ400_12X12" + "yAxisConversion" + i]) == 1 && !item.yAxisMapped.ContainsKey(1)) { item.yAxisMapped.Add(1, i); item.yAxisConversion.Add(1, i / 128); }
                                                if (SELTEFENConvert.ToInt32(splittedLines[$@"LineMapAJ400_12X12" + "yAxisConversion" + i]) == 2 && !item.yAxisMapped.ContainsKey(2)) { item.yAxisMapped.Add(2, i); item.yAxisConversion.Add(2, i / 128); }
                                                if (SELTEFENConvert.ToInt32(splittedLines[$@"LineMapAJ400_12X12" + "yAxisConversion" + i]) == 4 && !item.yAxisMapped.ContainsKey(3)) { item.yAxisMapped.Add(3, i); item.yAxisConversion.Add(3, i / 128); }
                                                if (SELTEFENConvert.ToInt32(splittedLines[$@"LineMapAJ400_12X12" + "yAxisConversion" + i]) == 6 && !item.yAxisMapped.ContainsKey(4)) { item.yAxisMapped.Add(4, i); item.yAxisConversion.Add(4, i / 128); }
                                                if (SELTEFENConvert.ToInt32(splittedLines[$@"LineMapAJ400_12X12" + "yAxisConversion" + i]) == 8 && !item.yAxisMapped.ContainsKey(5)) { item.yAxisMapped.Add(5, i); item.yAxisConversion.Add(5, i / 128); }
                                                if (SELTEFENConvert.ToInt32(splittedLines[$@"LineMapAJ400_12X12" + "yAxisConversion" + i]) == 10 && !item.yAxisMapped.ContainsKey(6)) { item.yAxisMapped.Add(6, i); item.yAxisConversion.Add(6, i / 128); }
                                                if (SELTEFENConvert.ToInt32(splittedLines[$@"LineMapAJ400_12X12" + "yAxisConversion" + i]) == 12 && !item.yAxisMapped.ContainsKey(7)) { item.yAxisMapped.Add(7, i); item.yAxisConversion.Add(7, i / 128); }
                                                if (SELTEFENConvert.ToInt32(splittedLines[$@"LineMapAJ400_12X12" + "yAxisConversion" + i]) == 14 && !item.yAxisMapped.ContainsKey(8)) { item.yAxisMapped.Add(8, i); item.yAxisConversion.Add(8, i / 128); }
                                                if (SELTEFENConvert.ToInt32(splittedLines[$@"LineMapAJ400_12X12" + "yAxisConversion" + i]) == 16 && !item.yAxisMapped.ContainsKey(9)) { item.yAxisMapped.Add(9, i); item.yAxisConversion.Add(9, i / 128); }
                                                if (SELTEFENConvert.ToInt32(splittedLines[$@"LineMapAJ400_12X12" + "yAxisConversion" + i]) == 18 && !item.yAxisMapped.ContainsKey(10)) { item.yAxisMapped.Add(10, i); item.yAxisConversion.Add(10, i / 128); }
                                                if (SELTEFENConvert.ToInt32(splittedLines[$@"LineMapAJ400_12X12" + "yAxisConversion" + i]) == 20 && !item.yAxisMapped.ContainsKey(11)) { item.yAxisMapped.Add(11, i); item.yAxisConversion.Add(11, i / 128); }
                                                if (SELTEFENConvert.ToInt32(splittedLines[$@"LineMapAJ400_12X12" + "yAxisConversion" + i]) == 22 && !item.yAxisMapped.ContainsKey(12)) { item.yAxisMapped.Add(12, i); item.yAxisConversion.Add(12, i / 128); }
                                            }

                                            // The x axis uses the same matching with step and
                                            // divisor 64 over keys 0 to 8064. For example, a first
                                            // value of 2 at key 128 gives slot 2 mapped 128 and
                                            // conversion 2.
                                            for (int i = 0; i < 8128; i += 64)
                                            {
                                                if (SELTEFENConvert.ToInt32(splittedLines[$@"LineMapAJ400_12X12" + "xAxisConversion" + i]) == 1 && !item.xAxisMapped.ContainsKey(1)) { item.xAxisMapped.Add(1, i); item.xAxisConversion.Add(1, i / 64); }
                                                if (SELTEFENConvert.ToInt32(splittedLines[$@"LineMapAJ400_12X12" + "xAxisConversion" + i]) == 2 && !item.xAxisMapped.ContainsKey(2)) { item.xAxisMapped.Add(2, i); item.xAxisConversion.Add(2, i / 64); }
                                                if (SELTEFENConvert.ToInt32(splittedLines[$@"LineMapAJ400_12X12" + "xAxisConversion" + i]) == 4 && !item.xAxisMapped.ContainsKey(3)) { item.xAxisMapped.Add(3, i); item.xAxisConversion.Add(3, i / 64); }
                                                if (SELTEFENConvert.ToInt32(splittedLines[$@"LineMapAJ400_12X12" + "xAxisConversion" + i]) == 6 && !item.xAxisMapped.ContainsKey(4)) { item.xAxisMapped.Add(4, i); item.xAxisConversion.Add(4, i / 64); }
                                                if (SELTEFENConvert.ToInt32(splittedLines[$@"LineMapAJ400_12X12" + "xAxisConversion" + i]) == 8 && !item.xAxisMapped.ContainsKey(5)) { item.xAxisMapped.Add(5, i); item.xAxisConversion.Add(5, i / 64); }
                                                if (SELTEFENConvert.ToInt32(splittedLines[$@"LineMapAJ400_12X12" + "xAxisConversion" + i]) == 10 && !item.xAxisMapped.ContainsKey(6)) { item.xAxisMapped.Add(6, i); item.xAxisConversion.Add(6, i / 64); }
                                                if (SELTEFENConvert.ToInt32(splittedLines[$@"LineMapAJ400_12X12" + "xAxisConversion" + i]) == 12 && !item.xAxisMapped.ContainsKey(7)) { item.xAxisMapped.Add(7, i); item.xAxisConversion.Add(7, i / 64); }
                                                if (SELTEFENConvert.ToInt32(splittedLines[$@"LineMapAJ400_12X12" + "xAxisConversion" + i]) == 14 && !item.xAxisMapped.ContainsKey(8)) { item.xAxisMapped.Add(8, i); item.xAxisConversion.Add(8, i / 64); }
                                                if (SELTEFENConvert.ToInt32(splittedLines[$@"LineMapAJ400_12X12" + "xAxisConversion" + i]) == 16 && !item.xAxisMapped.ContainsKey(9)) { item.xAxisMapped.Add(9, i); item.xAxisConversion.Add(9, i / 64); }
                                                if (SELTEFENConvert.ToInt32(splittedLines[$@"LineMapAJ400_12X12" + "xAxisConversion" + i]) == 18 && !item.xAxisMapped.ContainsKey(10)) { item.xAxisMapped.Add(10, i); item.xAxisConversion.Add(10, i / 64); }
                                                if (SELTEFENConvert.ToInt32(splittedLines[$@"LineMapAJ400_12X12" + "xAxisConversion" + i]) == 20 && !item.xAxisMapped.ContainsKey(11)) { item.xAxisMapped.Add(11, i); item.xAxisConversion.Add(11, i / 64); }
                                                if (SELTEFENConvert.ToInt32(splittedLines[$@"LineMapAJ400_12X12" + "xAxisConversion" + i]) == 22 && !item.xAxisMapped.ContainsKey(12)) { item.xAxisMapped.Add(12, i); item.xAxisConversion.Add(12, i / 64); }
                                            }
                                        }
                                        #endregion

                                    }
                                    else
                                    {
                                        // Without MAT_RETTA_MASK set, the cells and axes come from
                                        // the current kit's defaults.
                                        LoadMapFromDefault(Dispaccio.Instance.ViewModelOneInstance.FirmManager.KitCodKit, item);
                                        LoadMapAxisFromDefault(Dispaccio.Instance.ViewModelOneInstance.FirmManager.KitCodKit, item);
                                    }
                                }



                                else
                                {
                                    // Any other map whose first cell is missing from the file is
                                    // reset from the current kit's defaults instead of keeping
                                    // earlier data.
                                    LoadMapFromDefault(Dispaccio.Instance.ViewModelOneInstance.FirmManager.KitCodKit, item);
                                    LoadMapAxisFromDefault(Dispaccio.Instance.ViewModelOneInstance.FirmManager.KitCodKit, item);
                                }
                            }

                            //View model end work variables 
                            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.FirmwareCodeFromFile = splittedLines["HFirmware"];
                            // The firmware and masking codes from the file are kept on
                            // ApplicationStatus. HFirmware and HMaskingCode must be present here
                            // at every user level, Fentalia included, or the indexer throws.
                            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.MaskTextCodeFromFile = splittedLines["HMaskingCode"];
                            result = EnumReadDataFile.Completed;
                        }
                    }
                    else
                    { result = EnumReadDataFile.ErrorReadingFile; }
                }
                else
                { result = EnumReadDataFile.ErrorReadingFile; }
            }

            // When the file does not exist, the initial FileNotFound is returned unchanged.
            return result;
        }

        #endregion
    }
}
