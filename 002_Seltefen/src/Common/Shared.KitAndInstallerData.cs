/*
 * Reads kit and file identity from ECU parameters, loads kit defaults into parameters and maps,
 * finds and applies the injection sequence phase, and keeps the installer-data records.
 * KitGetFromECU resolves the kit from CONFIG_ECU and picks the tune-configuration list.
 * LoadDefaultFromKIT fills ValoreFromDefaultFile and, through LoadMapFromDefault and
 * LoadMapAxisFromDefault, the map tables and axes, falling back to each map's own defaults when
 * the kit has none. CalcAnticipo and AnticipaSequenza both use AnticipaSeq to shift the firing
 * order. TestInstallerData, WriteInstallerData and CreateInstallerDataRecord pick a record slot,
 * queue its fields on Plist and send them.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using Seltefen.Models;
using Seltefen.Priv;
namespace Seltefen.Common
{
    public partial class Shared
    {
        /// <summary>
        /// The kit code comes from CONFIG_ECU and stays 0 if that parameter is absent. If
        /// BIF_NOME_FILE_00 exists, the name is 40 bytes (BIF_NOME_FILE_00 to 39) and the note is
        /// 80 bytes (BIF_NOTE_FILE_00 to 79). Otherwise the name is 20 bytes from NOMEFILE01 to
        /// NOMEFILE20, since the format adds 1 to the index, and the note stays empty. A missing
        /// single parameter leaves its byte at 0.
        /// </summary>
        public void KitGetFromECU() { string strKit = string.Empty; int kitCode = 0; MessageParameter mp_1 = Dispaccio.Instance.GetMessageParameter("CONFIG_ECU"); if (mp_1.Exist()) { kitCode = SELTEFENConvert.ToInt32(mp_1.Valore); } byte[] fileName = Array.Empty<byte>(); byte[] fileNote = Array.Empty<byte>(); if (Dispaccio.Instance.MessageParameterList.Any(x => x.Parameter.Name == "BIF_NOME_FILE_00")) { Array.Resize(ref fileName, 40); for (int count = 0; count < 40; count++) { MessageParameter mp_2 = Dispaccio.Instance.GetMessageParameter($"BIF_NOME_FILE_{count.ToString("00")}"); if (mp_2.Exist()) { fileName[count] = (byte)SELTEFENConvert.ToInt32(mp_2.Valore); } } Array.Resize(ref fileNote, 80); for (int count = 0; count < 80; count++) { MessageParameter mp_2 = Dispaccio.Instance.GetMessageParameter($"BIF_NOTE_FILE_{count.ToString("00")}"); if (mp_2.Exist()) { fileNote[count] = (byte)SELTEFENConvert.ToInt32(mp_2.Valore); } } }
            else { Array.Resize(ref fileName, 20); for (int count = 0; count < 20; count++) { MessageParameter mp_3 = Dispaccio.Instance.GetMessageParameter($"NOMEFILE{count + 1:00}"); if (mp_3.Exist()) { fileName[count] = (byte)SELTEFENConvert.ToInt32(mp_3.Valore); } } }
            // Control bytes below 32, including the zero padding, become spaces so that Trim below
            // removes them. The note bytes are not changed this way.
            for (int count = 0; count < fileName.Length; count++) { if (fileName[count] < 32) { fileName[count] = 32; } }
            // A KitList entry whose ConfigEcu matches supplies the display name and KitCodKit. An
            // unknown code is shown as its number, so 17 becomes "17", and KitCodKit is emptied.
            Kit k = Dispaccio.Instance.KitList.FirstOrDefault(x => x.ConfigEcu == kitCode); if (k != null) { strKit = k.Name; Dispaccio.Instance.ViewModelOneInstance.FirmManager.KitCodKit = k.CodKit; }
            else { strKit = kitCode.ToString(); Dispaccio.Instance.ViewModelOneInstance.FirmManager.KitCodKit = string.Empty; }
            // The file name and kit are shown only when ECU_VERGINE exists and is neither 0 nor
            // 255. Otherwise the file name is cleared and KitVersion becomes "---", except in
            // Bench mode, where it still shows the kit.
            if (Dispaccio.Instance.ViewModelOneInstance.ECU_VERGINE != null && Dispaccio.Instance.ViewModelOneInstance.ECU_VERGINE.ValueDouble != 255 && Dispaccio.Instance.ViewModelOneInstance.ECU_VERGINE.ValueDouble != 0) { Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.FileNameIntoECU = SELTEFENConvert.ByteArrayToString(fileName).Trim(); Dispaccio.Instance.ViewModelOneInstance.FirmManager.KitVersion = strKit; }
            else { Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.FileNameIntoECU = string.Empty; Dispaccio.Instance.ViewModelOneInstance.FirmManager.KitVersion = Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode != EnumWorkingMode.Bench ? "---" : strKit; }
            // The note is set only in the 80-byte layout. With the 20-byte layout, FileManagerNote
            // keeps whatever value it had.
            if (fileNote.Length > 0) { Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.FileManagerNote = SELTEFENConvert.ByteArrayToString(fileNote).Trim(); }
            // The tune-configuration list is cleared and rebuilt. It uses CodTuneConfigCNG when
            // TIPO_CARB_MASK exists and is set, and CodTuneConfigGPL otherwise.
            Dispaccio.Instance.ViewModelOneInstance.FirmManager.KitConfigEcu = kitCode; Dispaccio.Instance.TuneParameterConfigValuesList.Clear();
            if (Dispaccio.Instance.ViewModelOneInstance.TIPO_CARB_MASK != null && Dispaccio.Instance.ViewModelOneInstance.TIPO_CARB_MASK.ValueBool) { Dispaccio.Instance.TuneParameterConfigValuesList = Dispaccio.Instance.Rep.GetAllTuneParameterConfigValues().Where(x => x.CodTuneConfig == Dispaccio.Instance.DistributionInUse.CodTuneConfigCNG).ToList(); }
            else { Dispaccio.Instance.TuneParameterConfigValuesList = Dispaccio.Instance.Rep.GetAllTuneParameterConfigValues().Where(x => x.CodTuneConfig == Dispaccio.Instance.DistributionInUse.CodTuneConfigGPL).ToList(); }
            // Copies TUNE_CentraCompensazionePress into AUTOTUNE_CENTER_MAP_EX. If the conversion
            // to bool fails, WriteErr logs it and the method still ends normally.
            try { if (Dispaccio.Instance.ViewModelOneInstance.AUTOTUNE_CENTER_MAP_EX != null) { Dispaccio.Instance.ViewModelOneInstance.AUTOTUNE_CENTER_MAP_EX.ValueBool = Convert.ToBoolean(Dispaccio.Instance.ViewModelOneInstance.TUNE_CentraCompensazionePress); } }
            catch { Dispaccio.Instance.WriteErr("Non sono riuscito a caricare i Tune_Config per AUTOTUNE_CENTER_MAP_EX"); }
        }
        /// <summary>
        /// LoadedKitCode is recorded first. Each parameter's ValoreFromDefaultFile is then reset to
        /// its own Parameter.Default and overwritten by the kit's values matched on CodParameter.
        /// Parameters the kit does not list keep the generic default, and kit values with no
        /// matching parameter are dropped.
        /// </summary>
        public void LoadDefaultFromKIT(string KitCode, bool SkipMap) { Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.LoadedKitCode = KitCode; Dispaccio.Instance.MessageParameterList.ForEach(x => { x.ValoreFromDefaultFile = x.Parameter.Default; }); Dispaccio.Instance.Rep.GetAllKitParameterValuesByKitID(KitCode).ToList().ForEach(x => { MessageParameter mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(p => p.CodParameter == x.CodParameter); if (mp != null) { mp.ValoreFromDefaultFile = x.Value; } });
            // With SkipMap false, each map loads its data and then its axes from the same kit.
            if (!SkipMap) { foreach (Map MapChild in Dispaccio.Instance.Maps) { LoadMapFromDefault(KitCode, MapChild); LoadMapAxisFromDefault(KitCode, MapChild); } }
        }
        /// <summary>
        /// Finds the kit's entry for this map. A null km is passed on, and PopolateMapFromKit then
        /// uses the map's own DefaultData. A null map does nothing.
        /// </summary>
        public void LoadMapFromDefault(string codKit, Map map, TuneProfile tuneProfile = null) { if (map != null) { KitMap km = Dispaccio.Instance.Rep.GetAllKitMaps().FirstOrDefault(x => x.CodKit == codKit && x.CodMap == map.CodMap); PopolateMapFromKit(map, km, tuneProfile); } }
        public void PopolateMapFromKit(Map mm, KitMap km, TuneProfile tuneProfile = null) {
            // Cells are parsed from a semicolon-separated list into a flat row-major array with a
            // stride of xAxisLength + 1, and empty entries are dropped. With xAxisLength 16, row 2
            // column 3 sits at 2 × 17 + 3 = 37.
            decimal[] defaultMapData = km != null ? Array.ConvertAll(km.MapData.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries), x => SELTEFENConvert.ToDecimal(x)) : Array.ConvertAll(mm.DefaultData.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries), x => SELTEFENConvert.ToDecimal(x));
            // For a type-0 map with a tune profile, each cell from column 1 on becomes k × M /
            // DivFact + Q / DivFact, converted with SELTEFENConvert.ToInt32. Here k is the
            // midpoint of KmaxMap and KminMap, and M and Q come from dtMMap and dtQMap at the same
            // row and column − 1. For example, KmaxMap 1.2, KminMap 0.8, M 500, Q 100 and DivFact
            // 10 give 1.0 × 50 + 10 = 60. The loop bounds use dataToUse before it is replaced
            // below.
            if (tuneProfile != null && mm.Type == 0) { tuneProfile.CreateTables(); decimal k = (decimal)((tuneProfile.KmaxMap + tuneProfile.KminMap) / 2); for (int cx = 1; cx < mm.dataToUse.Columns.Count; cx++) { for (int iy = 0; iy < mm.dataToUse.Rows.Count; iy++) { defaultMapData[(iy * (mm.xAxisLength + 1)) + cx] = SELTEFENConvert.ToInt32((k * SELTEFENConvert.ToDecimal(tuneProfile.dtMMap.Rows[iy][cx - 1]) / (decimal)tuneProfile.DivFact) + (SELTEFENConvert.ToDecimal(tuneProfile.dtQMap.Rows[iy][cx - 1]) / (decimal)tuneProfile.DivFact)); } } }
            // dataToUse is rebuilt as a copy of dataOriginalFromEcu, which supplies its rows,
            // columns and types. Every cell is then overwritten from the parsed array.
            mm.dataToUse = mm.dataOriginalFromEcu.Copy();
            for (int yi = 0; yi < mm.dataToUse.Rows.Count; yi++) { for (int xj = 0; xj < mm.dataToUse.Columns.Count; xj++) { mm.dataToUse.Rows[yi][xj] = defaultMapData[(yi * (mm.xAxisLength + 1)) + xj]; } }
        }
        public void LoadMapAxisFromDefault(string codKit, Map map) { if (map != null) { KitMap km = Dispaccio.Instance.Rep.GetAllKitMaps().FirstOrDefault(x => x.CodKit == codKit && x.CodMap == map.CodMap); PopolateMapAxisFromKit(map, km); } }
        public void PopolateMapAxisFromKit(Map mm, KitMap km) {
            // Axis values come from the kit's AxisXData and AxisYData when present, and otherwise
            // from the map's DefaultAxisX and DefaultAxisY, each as semicolon-separated integers.
            int[] defaultMapAxisX = km?.AxisXData != null ? Array.ConvertAll(km.AxisXData.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries), x => SELTEFENConvert.ToInt32(x)) : Array.ConvertAll(mm.DefaultAxisX.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries), x => SELTEFENConvert.ToInt32(x));
            int[] defaultMapAxisY = km?.AxisYData != null ? Array.ConvertAll(km.AxisYData.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries), x => SELTEFENConvert.ToInt32(x)) : Array.ConvertAll(mm.DefaultAxisY.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries), x => SELTEFENConvert.ToInt32(x));
            // An empty list leaves that axis untouched. With a positive xAxisConversionLength,
            // value i goes to key xAxisMultiplier × i, so a multiplier of 2 fills keys 0, 2, 4;
            // otherwise it goes to key i. The loop runs over each existing conversion entry, so
            // the list needs at least that many values.
            if (defaultMapAxisX.Length > 0) { for (int i = 0; i < mm.xAxisConversion.Count; i++) { if (mm.xAxisConversionLength > 0) { mm.xAxisConversion[mm.xAxisMultiplier * i] = (int)defaultMapAxisX[i]; } else { mm.xAxisConversion[i] = (int)defaultMapAxisX[i]; } } }
            // The Y axis works the same way, except that without a conversion length each value
            // goes to the i-th existing key in enumeration order rather than to key i.
            if (defaultMapAxisY.Length > 0) { for (int i = 0; i < mm.yAxisConversion.Count; i++) { if (mm.yAxisConversionLength > 0) { mm.yAxisConversion[mm.yAxisMultiplier * i] = (int)defaultMapAxisY[i]; } else { mm.yAxisConversion[mm.yAxisConversion.ElementAt(i).Key] = (int)defaultMapAxisY[i]; } } }
        }
        /// <summary>
        /// Returns 0 when NUMSEQINJG + 1 per cylinder, joined as digits, reads 1, 2, 3… in order.
        /// Otherwise it tries phases 1 to 3, shifting the TABREADTINJ order with AnticipaSeq, and
        /// returns the first phase that matches; no match gives 0. For example, with four cylinders
        /// NUMSEQINJG 2, 0, 3, 1 gives "3142", and TABREADTINJ 0, 2, 3, 1 shifted by phase 1 gives
        /// 2, 0, 3, 1, also "3142", so the result is 1.
        /// </summary>
        public int CalcAnticipo() { int state = 0; int cil = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.N_CIL.Value); string StrOrdine = string.Empty; string StrOrdineCorretto = string.Empty; int[] Ordine = new int[cil]; int[] Ordine2 = new int[cil]; for (int count = 0; count < cil; count++) { StrOrdine += (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("NUMSEQINJG" + count.ToString()).Value) + 1).ToString(); StrOrdineCorretto += (count + 1).ToString(); } if (StrOrdine == StrOrdineCorretto) { state = 0; }
            else { for (int phase = 1; phase <= 3; phase++) { for (int count = 0; count < cil; count++) { Ordine2[count] = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("TABREADTINJ" + count.ToString()).Value); }
                    AnticipaSeq(ref Ordine, Ordine2, cil, phase); StrOrdineCorretto = string.Empty; for (int count = 0; count < cil; count++) { StrOrdineCorretto += (Ordine[count] + 1).ToString(); } if (StrOrdineCorretto == StrOrdine) { state = phase; break; } } }
            return state; }
        /// <summary>
        /// For a firing order that is a permutation of 0 to ncil − 1, slot ordine[c] ends up
        /// holding ordine[(c + phase) mod ncil], and the result is copied into iniettori. phase is
        /// capped at ncil − 1, so 3 becomes 1 for two cylinders. For example, ordine 0, 2, 3, 1
        /// with phase 2 gives 3, 2, 1, 0.
        /// </summary>
        public void AnticipaSeq(ref int[] iniettori, int[] ordine, int ncil, int phase) { if (ncil - 1 < phase) { phase = ncil - 1; } int[] idestra = new int[ncil]; for (int count = 0; count < ncil; count++) { if (count == ncil - 1) { idestra[ordine[count]] = ordine[0]; } else { idestra[ordine[count]] = ordine[count + 1]; } } for (int count = 0; count < ncil; count++) { int next = count + phase; if (next >= ordine.Length) { next = count + phase - ordine.Length; } idestra[ordine[count]] = ordine[next]; } for (int count = 0; count < ncil; count++) { iniettori[count] = idestra[count]; } }
        /// <summary>
        /// Only the Full_Seq injection type can be shifted. The TABREADTINJ order, shifted by
        /// phase, is queued as NUMSEQINJG0 onward and sent, and the method returns true. Any other
        /// type shows an alert built from translated texts, with an extra line for Semi_Seq and
        /// Simultanea, and returns false.
        /// </summary>
        public bool AnticipaSequenza(int phase) {
            bool ret = false;
            int cil = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.N_CIL.Value);
            int[] destra = new int[cil];
            if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.TIPOSEQ.Value) == (int)EnumTipoSeqIniezione.Full_Seq) {
                int[] ox = new int[cil];
                for (int count = 0; count < cil; count++) { destra[count] = count; ox[count] = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("TABREADTINJ" + count.ToString()).Value); }
                AnticipaSeq(ref destra, ox, cil, phase); for (int count = 0; count < cil; count++) { Dispaccio.Instance.Plist.Add($"NUMSEQINJG{count.ToString()}", destra[count]); }
                Dispaccio.Instance.Plist.Execute(); ret = true; }
            else { string sErr = Dispaccio.Instance.GetTranslation("txt_516"); if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.TIPOSEQ.Value) == (int)EnumTipoSeqIniezione.Semi_Seq) { sErr += Environment.NewLine + Dispaccio.Instance.GetTranslation("txt_099"); } else if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.TIPOSEQ.Value) == (int)EnumTipoSeqIniezione.Simultanea) { sErr += Environment.NewLine + Dispaccio.Instance.GetTranslation("txt_100"); } Dispaccio.Instance.CommonUseIntance.AlertMSGShow(sErr, true); }
            return ret;
        }
        /// <summary>
        /// Scans BANCATE_CIL_0 to BANCATE_CIL_7 and returns the first index whose flag is set, or
        /// -1 if none is. All 8 slots are scanned whatever N_CIL is.
        /// </summary>
        public int GetFirstInjOnBancata1() { int ret = -1; for (int count = 0; count < 8; count++) { if (Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("BANCATE_CIL_" + count.ToString()).ValueBool) { ret = count; break; } } return ret; }
        /// <summary>
        /// Records an ECU configuration operation in the installer-data table taken from
        /// InstallerDataGrid. It chooses a record slot, queues the record through
        /// CreateInstallerDataRecord and sends Plist.
        /// </summary>
        public void WriteInstallerData(EnumECUCfgOperationType optype, bool skipOfficalStatus) {
            // Because && binds tighter than ||, the early return covers Parameter_Change with
            // AUTOTUNESTEP non-zero, plus any operation while IsUpdatingAllParameters or
            // IsSkippingInstallerData is set. With no view model, nothing happens.
            int maxType = 3; if (Dispaccio.Instance.ViewModelOneInstance != null) { if (optype == EnumECUCfgOperationType.Parameter_Change && Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.ValueDouble != 0 || Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsUpdatingAllParameters || Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsSkippingInstallerData) { return; }
                // Unless skipped, or the operation is Before_Init, the official status is set
                // first: 0 when NOMEFILE01 is 0, and otherwise 2 for KeyUserLevel 30 or more and 3
                // below that.
                if (!skipOfficalStatus && optype != EnumECUCfgOperationType.Before_Init) { if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.KeyUserLevel >= 30) { if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.NOMEFILE01.Value) == 0) SetKey_Official(0); else SetKey_Official(2); } else { if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.NOMEFILE01.Value) == 0) SetKey_Official(0); else SetKey_Official(3); } }
                // Runs only outside Bench mode and with a PC code. Table columns are used by
                // position: 0 is the record number, 1 the date, 2 the type, and 4 the text
                // searched for the PC code. The first row whose type exceeds maxType gives the
                // fallback slot.
                if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode != EnumWorkingMode.Bench && Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.PCCode != null) { DataTable dt = Dispaccio.Instance.ViewModelOneInstance.InstallerDataGrid.DataXGrid.ToTable(); int recToWrite = -1; int lessRecordToWrite = -1; DateTime dtno = DateTime.Now; bool isSaved = false; for (int count = 0; count < dt.Rows.Count; count++) { if (SELTEFENConvert.ToInt32(dt.Rows[count][2]) > maxType) { lessRecordToWrite = SELTEFENConvert.ToInt32(dt.Rows[count][0]); break; } }
                    // If no such row exists, the fallback is the type-0 row with the oldest date
                    // earlier than now, scanned from the last row up. Among equal dates, the later
                    // row, found first, is kept.
                    if (lessRecordToWrite == -1) { DateTime minDt = DateTime.Now; for (int count = dt.Rows.Count - 1; count >= 0; count--) { if (SELTEFENConvert.ToInt32(dt.Rows[count][2]) == 0) { DateTime td = SELTEFENConvert.ToDateTime(dt.Rows[count][1]); if (td < minDt) { minDt = td; lessRecordToWrite = SELTEFENConvert.ToInt32(dt.Rows[count][0]); } } } }
                    for (int count = 0; count < dt.Rows.Count; count++) { if (SELTEFENConvert.ToInt32(dt.Rows[count][2]) == 3) { isSaved = true; break; } }
                    // If no row has type 3, a Before_Init record is first written into the
                    // fallback slot with the same timestamp. That slot is then used up.
                    if (!isSaved && lessRecordToWrite != -1) { CreateInstallerDataRecord(lessRecordToWrite, dtno, EnumECUCfgOperationType.Before_Init); lessRecordToWrite = -1; }
                    // A Parameter_Change reuses the first Parameter_Change row of the type-sorted
                    // view, unless that record is at least 15 minutes old and carries this PC
                    // code; then a fallback slot is taken instead. For example, a change by this
                    // PC at 10:00 is overwritten by one at 10:10, while one at 10:20 takes another
                    // slot.
                    if (optype == EnumECUCfgOperationType.Parameter_Change) { recToWrite = -1; DataView view = dt.DefaultView; view.Sort = dt.Columns[2].ColumnName + " Desc"; DataTable desc = view.ToTable(); for (int count = 0; count < desc.Rows.Count; count++) { if (SELTEFENConvert.ToInt32(desc.Rows[count][2]) == (int)optype) { if (SELTEFENConvert.ToDateTime(desc.Rows[count][1]).AddMinutes(15) <= dtno && desc.Rows[count][4].ToString().IndexOf(Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.PCCode) >= 0) { break; } recToWrite = SELTEFENConvert.ToInt32(desc.Rows[count][0]); break; } }
                        // With no row to reuse, the fallback slot is used. It is -1 if the
                        // Before_Init record consumed it, and then nothing is written.
                        if (recToWrite == -1 && lessRecordToWrite != -1) { recToWrite = lessRecordToWrite; } }
                    else { for (int count = 0; count < dt.Rows.Count; count++) { if (SELTEFENConvert.ToInt32(dt.Rows[count][2]) == (int)optype) { recToWrite = SELTEFENConvert.ToInt32(dt.Rows[count][0]); break; } } if (recToWrite == -1) { recToWrite = lessRecordToWrite; } }
                    // Other operation types reuse the first row of their own type, or else the
                    // fallback slot.
                    if (recToWrite != -1) { CreateInstallerDataRecord(recToWrite, dtno, optype); }
                    // CreateInstallerDataRecord reads this timestamp to skip Parameter_Change
                    // writes within two minutes of it. It is set only when a type-3 row existed.
                    if (optype == EnumECUCfgOperationType.Parameter_Change && isSaved) { Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.InstallerLastChangeWrite = DateTime.Now; }
                    // A single Execute sends every field queued above, including any Before_Init
                    // record.
                    Dispaccio.Instance.Plist.Execute(false, false); } } }
        /// <summary>
        /// Queues, without sending, the fields of record recToWrite: eight PC-code bytes, date,
        /// time, type, and an XOR checksum over the same values. A Parameter_Change within two
        /// minutes of InstallerLastChangeWrite queues nothing.
        /// </summary>
        private void CreateInstallerDataRecord(int recToWrite, DateTime lastD, EnumECUCfgOperationType optype) {
            if (recToWrite != -1) { if (optype == EnumECUCfgOperationType.Parameter_Change) { if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.InstallerLastChangeWrite.AddMinutes(2) > DateTime.Now) { return; } }
                // Without a key chip ID, the PCCode text is converted to bytes and the first eight
                // go to slots _0 to _7, so record 3 gives DATIINST_PCCODE_03_0 onward. A code
                // shorter than eight bytes queues no PC-code bytes but still enters the checksum.
                string PCCode; if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.KeyChipID == null) { byte[] arrC = SELTEFENConvert.StringToByteArray(Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.PCCode); if (arrC.Length >= 8) { Dispaccio.Instance.Plist.Add($"DATIINST_PCCODE_{recToWrite.ToString("00")}_0", arrC[0]); Dispaccio.Instance.Plist.Add($"DATIINST_PCCODE_{recToWrite.ToString("00")}_1", arrC[1]); Dispaccio.Instance.Plist.Add($"DATIINST_PCCODE_{recToWrite.ToString("00")}_2", arrC[2]); Dispaccio.Instance.Plist.Add($"DATIINST_PCCODE_{recToWrite.ToString("00")}_3", arrC[3]); Dispaccio.Instance.Plist.Add($"DATIINST_PCCODE_{recToWrite.ToString("00")}_4", arrC[4]); Dispaccio.Instance.Plist.Add($"DATIINST_PCCODE_{recToWrite.ToString("00")}_5", arrC[5]); Dispaccio.Instance.Plist.Add($"DATIINST_PCCODE_{recToWrite.ToString("00")}_6", arrC[6]); Dispaccio.Instance.Plist.Add($"DATIINST_PCCODE_{recToWrite.ToString("00")}_7", arrC[7]); }
                    PCCode = Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.PCCode; }
                else {
                    // With a key chip ID, slots _7 down to _0 hold the first two bytes of
                    // KeyCustomerCode in BitConverter's machine byte order, a zero, the first four
                    // chip-ID bytes in reverse order, and another zero. The chip ID therefore
                    // needs at least four bytes.
                    byte[] arrC = SELTEFENConvert.StringHexToArrByte(Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.KeyChipID); byte[] arrKeyBase32 = BitConverter.GetBytes(Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.KeyCustomerCode);
                    Dispaccio.Instance.Plist.Add($"DATIINST_PCCODE_{recToWrite.ToString("00")}_7", arrKeyBase32[0]); Dispaccio.Instance.Plist.Add($"DATIINST_PCCODE_{recToWrite.ToString("00")}_6", arrKeyBase32[1]); Dispaccio.Instance.Plist.Add($"DATIINST_PCCODE_{recToWrite.ToString("00")}_5", (byte)0); Dispaccio.Instance.Plist.Add($"DATIINST_PCCODE_{recToWrite.ToString("00")}_4", arrC[3]); Dispaccio.Instance.Plist.Add($"DATIINST_PCCODE_{recToWrite.ToString("00")}_3", arrC[2]); Dispaccio.Instance.Plist.Add($"DATIINST_PCCODE_{recToWrite.ToString("00")}_2", arrC[1]); Dispaccio.Instance.Plist.Add($"DATIINST_PCCODE_{recToWrite.ToString("00")}_1", arrC[0]); Dispaccio.Instance.Plist.Add($"DATIINST_PCCODE_{recToWrite.ToString("00")}_0", (byte)0);
                    // In this case the checksum text is a zero char, the chip ID text, another
                    // zero char, and the two customer-code bytes as chars.
                    PCCode = $"\0{Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.KeyChipID}\0{(char)arrKeyBase32[1]}{(char)arrKeyBase32[0]}";
                }
                // Date and time are stored as separate fields, with the year as its offset from
                // 2000, followed by the operation type.
                Dispaccio.Instance.Plist.Add($"DATIINST_YEAR_{recToWrite.ToString("00")}", lastD.Year - 2000); Dispaccio.Instance.Plist.Add($"DATIINST_MONTH_{recToWrite.ToString("00")}", lastD.Month); Dispaccio.Instance.Plist.Add($"DATIINST_DAY_{recToWrite.ToString("00")}", lastD.Day); Dispaccio.Instance.Plist.Add($"DATIINST_HOUR_{recToWrite.ToString("00")}", lastD.Hour); Dispaccio.Instance.Plist.Add($"DATIINST_MIN_{recToWrite.ToString("00")}", lastD.Minute); Dispaccio.Instance.Plist.Add($"DATIINST_TYPE_{recToWrite.ToString("00")}", optype);
                // The same six values are appended as chars to the PC-code text, so any change to
                // the fields or their order must be mirrored here to keep the checksum valid.
                PCCode = $"{PCCode}{(char)(lastD.Year - 2000)}{(char)lastD.Month}{(char)lastD.Day}{(char)lastD.Hour}{(char)lastD.Minute}{(char)optype}";
                Dispaccio.Instance.Plist.Add($"DATIINST_CHK_{recToWrite.ToString("00")}", SELTEFENConvert.MakeCkSumXor(PCCode)); } }
        /// <summary>
        /// Writes a Parameter_Change installer record for mp unless mp is ECU_MODE_MASK, STATO_COM
        /// or STATO_ALIM, which SwitchAlim works with, or IsSkippingInstallerData is set.
        /// Parameters sharing the message of DATIINST_TYPE_00 are excluded too, so writing
        /// installer data does not trigger itself. Nothing happens if that parameter is unknown.
        /// </summary>
        public void TestInstallerData(MessageParameter mp) { bool retVal = false; if (mp.Parameter.Name == "ECU_MODE_MASK" || mp.Parameter.Name == "STATO_COM" || mp.Parameter.Name == "STATO_ALIM" || Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsSkippingInstallerData) { retVal = true; } if (!retVal) { MessageParameter parAtData = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "DATIINST_TYPE_00"); if (parAtData != null && mp.CodMessage != parAtData.CodMessage && !Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsSkippingInstallerData) { WriteInstallerData(EnumECUCfgOperationType.Parameter_Change, false); } } }
        /// <summary>
        /// Plain mean of TIME_ON_INJ_N0 to TIME_ON_INJ_N(maxCil − 1) as doubles: 3.0, 3.2 and 3.4
        /// give 3.2. A maxCil of 0 or less gives 0.
        /// </summary>
        public double CalcMediaTINJBENZ(int maxCil) { double totTinj = 0; int nr = 0; for (int cil = 0; cil < maxCil; cil++) { double tinj = SELTEFENConvert.ToDouble(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("TIME_ON_INJ_N" + cil.ToString()).Value); totTinj += tinj; nr++; } if (nr > 0) { totTinj /= nr; } return totTinj; }
        /// <summary>
        /// Mean RIS_INJ over the cylinders, up to N_CIL, whose INJ_STATUS is above 0. Integer
        /// division truncates, so 100 and 101 give 100, and with no active injector the result is
        /// 0.
        /// </summary>
        public int CalcMediaTINJGAS() { int totTinj = 0; int nr = 0; int cyl = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.N_CIL.Value); for (int cil = 0; cil < cyl; cil++) { if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("INJ_STATUS_N" + cil.ToString()).Value) > 0) { int tinj = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("RIS_INJ_N" + cil.ToString()).Value); totTinj += tinj; nr++; } } if (nr > 0) { totTinj /= nr; } return totTinj; }
    }
}
