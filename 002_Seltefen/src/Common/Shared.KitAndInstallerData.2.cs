/*
 * Reads ECU parameter values to work out the installed kit, the stored file name and note, and the
 * tune configuration; loads kit defaults for parameters, maps and map axes; computes and rewrites
 * the injector sequence shift; and records installer-data entries in ECU slots. All state is
 * shared through the Dispaccio.Instance singleton: values are read from its MessageParameterList
 * or view model, and writes are queued with Plist.Add and sent with Plist.Execute, so every Add
 * must come before the Execute that sends it. LoadDefaultFromKIT drives LoadMapFromDefault and
 * LoadMapAxisFromDefault, which hand off to the Popolate methods. CalcAnticipo and
 * AnticipaSequenza both build on AnticipaSeq, and TestInstallerData leads to WriteInstallerData,
 * which queues slots through CreateInstallerDataRecord.
 */
using Seltefen.Models;
using Seltefen.Priv;
using System;
using System.Data;
using System.Linq;

namespace Seltefen.Common
{
    public partial class Shared
    {
        /// <summary>
        /// Resolves the kit from CONFIG_ECU, assembles the file name and note bytes, and publishes
        /// them to FirmManager and ApplicationStatus. It then replaces
        /// TuneParameterConfigValuesList for the fuel type and sets AUTOTUNE_CENTER_MAP_EX.
        /// </summary>
        public void KitGetFromECU()
        {
            string kitVersionToReturn = string.Empty;
            // kitCode stays 0 when CONFIG_ECU is absent, so the KitList lookup below then matches
            // only a kit whose ConfigEcu is 0.
            int kitCode = 0;

            MessageParameter messageParameterCodKit = Dispaccio.Instance.GetMessageParameter(ParametersNameList.CONFIG_ECU.ToString());
            if (messageParameterCodKit.Exist())
                kitCode = messageParameterCodKit.Valore.ToInt32();

            // Both arrays start empty. fixedFileNote stays empty on the older parameter layout,
            // and the Length check further down relies on that to leave FileManagerNote untouched.
            byte[] fixedFileName = new byte[] { };
            byte[] fixedFileNote = new byte[] { };

            // 12/03/2020 cambiato byte fix nome file
            MessageParameter nwFileName00 = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.BIF_NOME_FILE_00.ToString());
            // The presence of BIF_NOME_FILE_00 selects the layout. If it exists, 40 name bytes and
            // 80 note bytes come from BIF_ parameters; otherwise 20 name bytes come from
            // NOMEFILE01..NOMEFILE20 and there is no note.
            if (nwFileName00 != null)
            {
                // OK esiste quindi è una centralina con parametri nuovi
                // 40 byte in BIF_NOME_FILE_xx
                Array.Resize<byte>(ref fixedFileName, 40);
                // Names use two-digit indices, BIF_NOME_FILE_00 to BIF_NOME_FILE_39. A missing
                // parameter leaves its byte at 0, which the padding pass below turns into a space.
                for (int i = 0; i < 40; i++)
                {
                    // MI ASSICURO DIA VERERNE UN VALORE
                    MessageParameter messageParameterFileName = Dispaccio.Instance.GetMessageParameter("BIF_NOME_FILE_" + i.ToString("00"));
                    // The cast to byte keeps only the low 8 bits of the value, so 321 would be
                    // stored as 65.
                    if (messageParameterFileName.Exist()) fixedFileName[i] = (byte)messageParameterFileName.Valore.ToInt32();
                }

                // 80 byte in BIF_NOTE_FILE_xx
                Array.Resize<byte>(ref fixedFileNote, 80);
                for (int i = 0; i < 80; i++)
                {
                    // MI ASSICURO DIA VERERNE UN VALORE
                    MessageParameter messageParameterFileName = Dispaccio.Instance.GetMessageParameter("BIF_NOTE_FILE_" + i.ToString("00"));
                    if (messageParameterFileName.Exist()) fixedFileNote[i] = (byte)messageParameterFileName.Valore.ToInt32();
                }
            }
            else
            {
                // NO NUOVI PARAMETRI...
                // 20 byte in NOME_FILE_xx
                Array.Resize<byte>(ref fixedFileName, 20);
                // NOMEFILE parameters are numbered from 01, so loop index i reads i+1: i=0 reads
                // NOMEFILE01 and i=19 reads NOMEFILE20.
                for (int i = 0; i < 20; i++)
                {
                    // MI ASSICURO DIA VERERNE UN VALORE
                    MessageParameter messageParameterFileName = Dispaccio.Instance.GetMessageParameter("NOMEFILE" + (i + 1).ToString("00"));
                    if (messageParameterFileName.Exist()) fixedFileName[i] = (byte)messageParameterFileName.Valore.ToInt32();
                }
            }

            // Every name byte below 32, including zeros left by missing parameters, becomes a
            // space, so the string holds no control characters and Trim removes the padding. The
            // note bytes do not get this pass.
            for (int i = 0; i < fixedFileName.Length; i++) { if (fixedFileName[i] < 32) { fixedFileName[i] = 32; } }

            // FirstOrDefault takes the first kit whose ConfigEcu matches; any later kit with the
            // same code is ignored.
            Kit kitCheck = Dispaccio.Instance.KitList.FirstOrDefault(x => x.ConfigEcu == kitCode);

            if (kitCheck != null)
            {
                kitVersionToReturn = kitCheck.Name;
                Dispaccio.Instance.ViewModelOneInstance.FirmManager.KitCodKit = kitCheck.CodKit;
            }
            else
            {
                // With no matching kit, the numeric code itself is shown as the version. KitCodKit
                // is cleared so that a kit chosen earlier does not stay selected.
                kitVersionToReturn = kitCode.ToString();
                Dispaccio.Instance.ViewModelOneInstance.FirmManager.KitCodKit = string.Empty;
            }

            // The file name is only published when ECU_VERGINE exists and is neither 0 nor 255. In
            // every other case the name is blanked and the version is shown only in working mode
            // 0, otherwise as "---".
            if (Dispaccio.Instance.ViewModelOneInstance.ECU_VERGINE != null && Dispaccio.Instance.ViewModelOneInstance.ECU_VERGINE.ValueDouble != 255 && Dispaccio.Instance.ViewModelOneInstance.ECU_VERGINE.ValueDouble != 0)
            {
                // CENTRALINA NON VERGINE E QUINDI CONTROE
                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.FileNameIntoECU = fixedFileName.ByteArrayToString().Trim();
                Dispaccio.Instance.ViewModelOneInstance.FirmManager.KitVersion = kitVersionToReturn;
            }
            else
            {

                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.FileNameIntoECU = string.Empty;
                Dispaccio.Instance.ViewModelOneInstance.FirmManager.KitVersion = ((int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode) == 0 ? kitVersionToReturn : "---";
            }

            // Only the new layout fills the note, so on the older layout the previous
            // FileManagerNote is kept as it was.
            if (fixedFileNote.Length > 0)
                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.FileManagerNote = fixedFileNote.ByteArrayToString().Trim();

            Dispaccio.Instance.ViewModelOneInstance.FirmManager.KitConfigEcu = kitCode;

            // The list is emptied and then replaced by a new filtered list from the repository.
            Dispaccio.Instance.TuneParameterConfigValuesList.Clear();
            // A TIPO_CARB_MASK that is true picks the CNG tune configuration of DistributionInUse.
            // A missing or false mask picks the GPL one.
            if (Dispaccio.Instance.ViewModelOneInstance.TIPO_CARB_MASK != null && Dispaccio.Instance.ViewModelOneInstance.TIPO_CARB_MASK.ValueBool)
            {
                Dispaccio.Instance.TuneParameterConfigValuesList = Dispaccio.Instance.Rep.GetAllTuneParameterConfigValues().Where(x => x.CodTuneConfig == Dispaccio.Instance.DistributionInUse.CodTuneConfigCNG).ToList();
            }
            else
            {
                Dispaccio.Instance.TuneParameterConfigValuesList = Dispaccio.Instance.Rep.GetAllTuneParameterConfigValues().Where(x => x.CodTuneConfig == Dispaccio.Instance.DistributionInUse.CodTuneConfigGPL).ToList();
            }

            // Any exception from the boolean conversion is logged, and AUTOTUNE_CENTER_MAP_EX
            // keeps its previous value.
            try

            {
                if (Dispaccio.Instance.ViewModelOneInstance.AUTOTUNE_CENTER_MAP_EX != null)
                {
                    Dispaccio.Instance.ViewModelOneInstance.AUTOTUNE_CENTER_MAP_EX.ValueBool = Convert.ToBoolean(Dispaccio.Instance.ViewModelOneInstance.TUNE_CentraCompensazionePress);   // 1.4.4
                }
            }
            catch
            {
                Dispaccio.Instance.WriteErr("Non sono riuscito a caricare i Tune_Config per AUTOTUNE_CENTER_MAP_EX");
            }
        }

        /// <summary>
        /// Records the kit code, resets every parameter's ValoreFromDefaultFile to its declared
        /// default, and overlays the kit's stored values. Unless SkipMap is set, it then reloads
        /// each map's data and axes from the same kit. The reset comes first so that parameters the
        /// kit does not list lose values left by a previously loaded kit.
        /// </summary>
        public void LoadDefaultFromKIT(string KitCode, bool SkipMap)
        {
            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.LoadedKitCode = KitCode;

            Dispaccio.Instance.MessageParameterList.ForEach(x => { x.ValoreFromDefaultFile = x.Parameter.Default; });

            // Kit values whose CodParameter matches no MessageParameter are skipped. If the kit
            // lists a parameter twice, the later value wins.
            Dispaccio.Instance.Rep.GetAllKitParameterValuesByKitID(KitCode).ToList().ForEach(x =>
            {
                MessageParameter messageParameter = Dispaccio.Instance.MessageParameterList.FirstOrDefault(p => p.CodParameter == x.CodParameter);
                if (messageParameter != null) messageParameter.ValoreFromDefaultFile = x.Value;
            });

            if (!SkipMap)
            {
                foreach (Map m in Dispaccio.Instance.Maps)
                {
                    this.LoadMapFromDefault(KitCode, m);
                    this.LoadMapAxisFromDefault(KitCode, m);
                }
            }
        }

        /// <summary>
        /// A null map is ignored. If the kit has no stored entry for this map, km is null and
        /// PopolateMapFromKit falls back to map.DefaultData.
        /// </summary>
        public void LoadMapFromDefault(string codKit, Map map, TuneProfile tuneProfile = null)
        {
            if (map != null)
            {
                // GetAllKitMaps is called on every invocation, so LoadDefaultFromKIT calls it
                // twice per map: once for data and once for axes.
                KitMap km = Dispaccio.Instance.Rep.GetAllKitMaps().FirstOrDefault(x => x.CodKit == codKit && x.CodMap == map.CodMap);
                this.PopolateMapFromKit(map, km, tuneProfile);
            }
        }

        /// <summary>
        /// Parses a flat semicolon-separated value list from the kit map, or from the map's
        /// defaults. For table maps with a tuneProfile, it overwrites cells with computed values.
        /// It then copies dataOriginalFromEcu and fills that copy row by row. The row stride is
        /// xAxisLength + 1, counting column 0. With xAxisLength 16, row 2 column 3 reads index
        /// 2*17+3 = 37.
        /// </summary>
        public void PopolateMapFromKit(Map mm, KitMap km, TuneProfile tuneProfile = null)
        {
            decimal[] DefaultDataToLoad;
            if (km != null)
            {
                // RemoveEmptyEntries drops doubled or trailing separators, so "1;2;;3;" yields
                // three values. The list must hold at least Rows*(xAxisLength+1) values, or the
                // fill loop below throws IndexOutOfRangeException.
                DefaultDataToLoad = Array.ConvertAll<string, decimal>(km.MapData.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries), x => x.ToDecimal());
            }
            else
            {
                DefaultDataToLoad = Array.ConvertAll<string, decimal>(mm.DefaultData.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries), x => x.ToDecimal());
            }

            // Only maps of type Table take values from the tune profile, and only when a profile
            // is passed.
            if (tuneProfile != null && mm.Type == EnumMapType.Table)
            {
                tuneProfile.CreateTables();
                // KTOT is the midpoint of KmaxMap and KminMap, so 80 and 120 give 100.
                Decimal KTOT = (decimal)((tuneProfile.KmaxMap + tuneProfile.KminMap) / 2);

                // Column 0 is left as parsed. Tune table columns are read at c-1, so dtMMap and
                // dtQMap have one column fewer than the map table.
                for (int c = 1; c < mm.dataToUse.Columns.Count; c++) // 0 Column TState
                {
                    for (int r = 0; r < mm.dataToUse.Rows.Count; r++)
                    {
                        // Each cell becomes KTOT*M/DivFact + Q/DivFact, converted to int. With
                        // KTOT 100, M 3, Q 50 and DivFact 10, that is 30 + 5 = 35.
                        DefaultDataToLoad[r * (mm.xAxisLength + 1) + c] = (KTOT * tuneProfile.dtMMap.Rows[r][c - 1].ToDecimal() / (decimal)tuneProfile.DivFact + tuneProfile.dtQMap.Rows[r][c - 1].ToDecimal() / (decimal)tuneProfile.DivFact).ToInt32(); // 1.5.13 : 1.4.5 CompensazionePress
                    }
                }
            }

            // dataToUse becomes a copy of dataOriginalFromEcu, so the ECU snapshot keeps its
            // values. The new table takes that snapshot's schema and row count before every cell
            // is overwritten.
            mm.dataToUse = mm.dataOriginalFromEcu.Copy();

            for (int r = 0; r < mm.dataToUse.Rows.Count; r++)
            {
                for (int c = 0; c < mm.dataToUse.Columns.Count; c++)
                {
                    // Uses the same row-major index as the tune step above, so values written
                    // there land in the matching cells here.
                    mm.dataToUse.Rows[r][c] = DefaultDataToLoad[r * (mm.xAxisLength + 1) + c];
                }
            }
        }

        /// <summary>
        /// Uses the same kit-map lookup as LoadMapFromDefault, but for the axes. A null map does
        /// nothing.
        /// </summary>
        public void LoadMapAxisFromDefault(string codKit, Map map)
        {
            if (map != null)
            {
                KitMap km = Dispaccio.Instance.Rep.GetAllKitMaps().FirstOrDefault(x => x.CodKit == codKit && x.CodMap == map.CodMap);
                this.PopolateMapAxisFromKit(map, km);
            }

        }

        /// <summary>
        /// Each axis takes the kit's AxisXData or AxisYData when km and that string are non-null,
        /// otherwise the map's DefaultAxisX or DefaultAxisY. The parsed values are written into the
        /// axis conversion collections.
        /// </summary>
        public void PopolateMapAxisFromKit(Map mm, KitMap km)
        {
            int[] DefaultAxisXToLoad;

            if (km != null && km.AxisXData != null)
                DefaultAxisXToLoad = Array.ConvertAll<string, int>(km.AxisXData.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries), x => x.ToInt32());
            else
                DefaultAxisXToLoad = Array.ConvertAll<string, int>(mm.DefaultAxisX.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries), x => x.ToInt32());

            int[] DefaultAxisYToLoad;
            if (km != null && km.AxisYData != null)
                DefaultAxisYToLoad = Array.ConvertAll<string, int>(km.AxisYData.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries), x => x.ToInt32());
            else
                DefaultAxisYToLoad = Array.ConvertAll<string, int>(mm.DefaultAxisY.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries), x => x.ToInt32());

            // An empty value list leaves the axis unchanged. A non-empty list needs at least
            // xAxisConversion.Count entries, or indexing throws.
            if (DefaultAxisXToLoad != null && DefaultAxisXToLoad.Length > 0)
            {
                // When xAxisConversionLength is positive, values go to keys spaced by
                // xAxisMultiplier, so with multiplier 4 entries 0, 1 and 2 go to keys 0, 4 and 8.
                // Otherwise key xj is used directly.
                for (int xj = 0; xj < mm.xAxisConversion.Count; xj++)
                {
                    if (mm.xAxisConversionLength > 0)
                        mm.xAxisConversion[mm.xAxisMultiplier * xj] = DefaultAxisXToLoad[xj];
                    else
                        mm.xAxisConversion[xj] = DefaultAxisXToLoad[xj];
                }
            }

            if (DefaultAxisYToLoad != null && DefaultAxisYToLoad.Length > 0)
            {
                for (int yj = 0; yj < mm.yAxisConversion.Count; yj++)
                {
                    // Without a conversion length, Y values go to the existing keys in enumeration
                    // order, via ElementAt(yj).Key, rather than to key yj as on the X axis.
                    if (mm.yAxisConversionLength > 0)
                        mm.yAxisConversion[mm.yAxisMultiplier * yj] = DefaultAxisYToLoad[yj];
                    else
                        mm.yAxisConversion[mm.yAxisConversion.ElementAt(yj).Key] = DefaultAxisYToLoad[yj];
                }
            }

        }

        /// <summary>
        /// Builds the current sequence NUMSEQINJG0..N-1 and the identity order as digit strings,
        /// and returns 0 if they match. Otherwise it tries shifts 1 to 3 of the TABREADTINJ order
        /// through AnticipaSeq. It returns the first shift that reproduces the current sequence, or
        /// 0 when none does.
        /// </summary>
        public int CalcAnticipo()
        {
            int val = 0;
            int NCIL = Dispaccio.Instance.ViewModelOneInstance.N_CIL.Value.ToInt32();

            String Sseq = String.Empty;
            String Sq = String.Empty;
            int[] temp = new int[NCIL];
            int[] Tord = new int[NCIL];

            for (int j = 0; j < NCIL; j++)
            {
                // Each value is shifted by one and appended with no separator. For four cylinders
                // in identity order, both strings are "1234".
                Sseq = Sseq + (Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("NUMSEQINJG" + j.ToString()).Value.ToInt32() + 1);

                // Sospetto che gli iniettori nella tabella seq. siano 1..NCIL mentre il modello sia 0..NCIL-1 quindi il confronto lo faccio regolandomi col secondo
                Sq = Sq + (j + 1);
            }

            if (Sseq == Sq)
            {
                // SE SONO UGUALI NON MI SERVE FARE NULLA ESCO.
                val = 0;
            }
            else
            {
                // SE NON SONO UGUALI VADO AVANTI NELLA RICERCA SULLO SPOSTAMENTO DELLE SEQUENZE.
                for (int i = 1; i <= 3; i++)
                {
                    // The firing order is reread from the parameters on every attempt, then
                    // shifted by i.
                    for (int j = 0; j < NCIL; j++)
                    {
                        Tord[j] = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("TABREADTINJ" + j.ToString()).Value.ToInt32(); // contatempi
                    }
                    // AnticipaSeq clamps the phase to NCIL-1, so with two cylinders the attempts
                    // with shifts 2 and 3 both behave as shift 1.
                    AnticipaSeq(ref temp, Tord, NCIL, i);
                    Sq = String.Empty;
                    for (int j = 0; j < NCIL; j++)
                    {
                        Sq = Sq + (temp[j] + 1);
                    }
                    if (Sq == Sseq)
                    {
                        val = i;
                        break;
                    }
                }

            }
            return val;
        }

        /// <summary>
        /// Maps each injector ordine[i] to ordine[(i+phase) mod ncil] and copies the result into
        /// iniettori. With ordine {0,2,3,1} and phase 1, this gives aus[0]=2, aus[2]=3, aus[3]=1
        /// and aus[1]=0, so the result is {2,0,3,1}. ordine must hold distinct values in 0..ncil-1,
        /// and iniettori needs length ncil.
        /// </summary>
        public void AnticipaSeq(ref int[] iniettori, int[] ordine, int ncil, int phase)
        {
            // Clamps the phase, so ncil 4 with phase 5 becomes 3. The wrap below then subtracts
            // the length at most once and keeps j in range.
            if (ncil - 1 < phase)
            {
                phase = ncil - 1;
            }
            int[] aus = new int[ncil];
            for (int i = 0; i < ncil; i++)
            {
                if (i == ncil - 1)
                    aus[ordine[i]] = ordine[0];
                else
                    aus[ordine[i]] = ordine[i + 1];
            }
            for (int i = 0; i < ncil; i++)
            {
                int j = i + phase;
                // The wrap uses ordine.Length, which equals ncil when callers pass arrays sized
                // NCIL, as both callers here do.
                if (j >= ordine.Length)
                    j = i + phase - ordine.Length;
                aus[ordine[i]] = ordine[j];
            }
            // Copies into the caller's existing array; the array reference itself is not replaced.
            for (int i = 0; i < ncil; i++)
                iniettori[i] = aus[i];
        }

        /// <summary>
        /// Only when TIPOSEQ is 0 does it write the shifted sequence to the NUMSEQINJG parameters
        /// and return true. For any other TIPOSEQ it shows a translated alert, with an extra line
        /// for 1 or 2, writes nothing and returns false.
        /// </summary>
        public bool AnticipaSequenza(int phase)
        {
            Boolean Ok = false;
            int NCIL = Dispaccio.Instance.ViewModelOneInstance.N_CIL.Value.ToInt32();
            int[] NewSeq = new int[NCIL];

            //SE LA SEQUENZA E' IN POSIZIONE STATICA POSSO PROCEDERE
            if (Dispaccio.Instance.ViewModelOneInstance.TIPOSEQ.Value.ToInt32() == 0)
            {
                int[] Tord = new int[NCIL];

                for (int j = 0; j < NCIL; j++)
                {
                    // NewSeq starts as the identity, and AnticipaSeq overwrites every entry with
                    // the permutation built from TABREADTINJ and the phase.
                    NewSeq[j] = j;
                    Tord[j] = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("TABREADTINJ" + j.ToString()).Value.ToInt32();
                }
                //FACCIO I DOVUTI SPOSTAMENTI

                AnticipaSeq(ref NewSeq, Tord, NCIL, phase);

                // ASSEGNO IL NUOVO VALORE ALLA TABELLA.
                for (int j = 0; j < NCIL; j++)
                {
                    // All NCIL values are queued first and then sent by a single Execute.
                    Dispaccio.Instance.Plist.Add("NUMSEQINJG" + j.ToString(), NewSeq[j]);
                }
                Dispaccio.Instance.Plist.Execute();
                Ok = true;
            }
            else
            {
                String IPOTETICO = Dispaccio.Instance.GetTranslation("txt_516");
                if (Dispaccio.Instance.ViewModelOneInstance.TIPOSEQ.Value.ToInt32() == 1)
                    IPOTETICO = IPOTETICO + Environment.NewLine + Dispaccio.Instance.GetTranslation("txt_099");
                else
                if (Dispaccio.Instance.ViewModelOneInstance.TIPOSEQ.Value.ToInt32() == 2)
                    IPOTETICO = IPOTETICO + Environment.NewLine + Dispaccio.Instance.GetTranslation("txt_100");

                Dispaccio.Instance.CommonUseIntance.AlertMSGShow(IPOTETICO, true);
            }
            // Output return Ok
            return Ok;
        }

        /// <summary>
        /// Scans BANCATE_CIL_0 to BANCATE_CIL_7 and returns the first index whose ValueBool is
        /// true, or -1 when none of the eight is set. If only _2 and _5 are set, it returns 2.
        /// Indices above 7 are never checked.
        /// </summary>
        public int GetFirstInjOnBancata1()
        {
            // Da valore < 0 se non esiste parametro
            int firstInjOnBancata1 = -1;
            const int ELABORATING_SIZE = 8; // solo primi 8

            for (int cont = 0; cont < ELABORATING_SIZE; cont++)
            {
                if (Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("BANCATE_CIL_" + cont.ToString()).ValueBool)
                {
                    firstInjOnBancata1 = cont;
                    break;
                }
            }

            return firstInjOnBancata1;
        }

        /// <summary>
        /// Chooses an installer-data slot from the grid rows and queues a record of type optype
        /// there through CreateInstallerDataRecord. The grid columns used are 0 for the slot index,
        /// 1 for the date, 2 for the type and 4 for text searched for PCCode. It may also update
        /// the official key status first.
        /// </summary>
        public void WriteInstallerData(EnumECUCfgOperationType optype, bool skipOfficalStatus)
        {
            const int LAST_OPTYPE_TO_HAVE_RECORD_UPDATED = 3; // si aggiorna il record corrente, se successivo a questo valore si crea nuovo record, altrimenti aggiorna solo record se name PC

            if (Dispaccio.Instance.ViewModelOneInstance != null)
            {
                // Returns without writing for a type-0 change while AUTOTUNESTEP is non-zero, or
                // while all parameters are being updated or installer data is being skipped.
                if (((int)optype == 0 && Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.ValueDouble != 0) || Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsUpdatingAllParameters || Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsSkippingInstallerData)
                    return;

                //cambio di stato 

                if (!skipOfficalStatus && optype != EnumECUCfgOperationType.Before_Init)
                {
                    // 1.5.19 E1-FASEC
                    if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.KeyUserLevel >= 30)
                    {
                        // If NOMEFILE01 is 0, the official status is 0 at any user level.
                        // Otherwise level 30 and above gives 2 and lower levels give 3. This step
                        // is skipped for Before_Init or when skipOfficalStatus is set.
                        if (Dispaccio.Instance.ViewModelOneInstance.NOMEFILE01.Value.ToInt32() == 0)
                            SetKey_Official(0);
                        else
                            SetKey_Official(2);
                    }
                    else
                    {
                        if (Dispaccio.Instance.ViewModelOneInstance.NOMEFILE01.Value.ToInt32() == 0)
                            SetKey_Official(0);
                        else
                            SetKey_Official(3);
                    }

                }

                // Records are handled only outside working mode 0 and when a PCCode is set. The
                // Execute at the end then sends everything queued in this call.
                if (((int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode) != 0 && Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.PCCode != null)
                {
                    // 1.5.23
                    var dt = Dispaccio.Instance.ViewModelOneInstance.InstallerDataGrid.DataXGrid.ToTable();
                    // Both positions use -1 to mean that no slot has been chosen.
                    var posToUpdate = -1;
                    var posToCreate = -1;

                    // dtMax is the one timestamp used for the 15-minute comparison and for every
                    // record written in this call.
                    var dtMax = DateTime.Now;
                    bool recordInformational = false;

                    // The first choice for a free slot is the first row, in grid order, whose type
                    // is above 3.
                    for (int cont = 0; cont < dt.Rows.Count; cont++)
                    {
                        if (dt.Rows[cont][2].ToInt32() > LAST_OPTYPE_TO_HAVE_RECORD_UPDATED)
                        {
                            posToCreate = dt.Rows[cont][0].ToInt32();
                            break;
                        }
                    }

                    // Failing that, it takes the type-0 row with the earliest date. Only dates
                    // before now can qualify, since minPos starts at now. On equal dates, the row
                    // found first while scanning from the end is kept.
                    if (posToCreate == -1)
                    {
                        var minPos = DateTime.Now;

                        for (int cont = dt.Rows.Count - 1; cont >= 0; cont--)
                        {
                            if (dt.Rows[cont][2].ToInt32() == 0)
                            {
                                var d = dt.Rows[cont][1].ToDateTime();
                                if (d < minPos)
                                {
                                    minPos = d;
                                    posToCreate = dt.Rows[cont][0].ToInt32();
                                }
                            }
                        }
                    }

                    //1.5.24: requisito di avere sempre almeno un record tipo informational
                    for (int cont = 0; cont < dt.Rows.Count; cont++)
                    {
                        // Notes whether any row already has type 3.
                        if (dt.Rows[cont][2].ToInt32() == 3)
                        {
                            recordInformational = true;
                            break;
                        }
                    }
                    // With no type-3 row, the free slot is used for a Before_Init record and then
                    // released. That leaves this call only existing rows of the same type to
                    // update.
                    if (!recordInformational && posToCreate != -1)
                    {
                        // creo il record informational
                        CreateInstallerDataRecord(posToCreate, dtMax, EnumECUCfgOperationType.Before_Init);
                        posToCreate = -1;
                    }

                    // Rows are sorted by type, descending, and the first row of type 0 is
                    // examined. It is reused unless it is at least 15 minutes old and its column 4
                    // contains PCCode; in that case the free slot is used instead. A same-PC row
                    // from 10:00 is reused at 10:10, but at 10:20 the free slot is used.
                    if ((int)optype == 0) // per i cambi parametri, usiamo un intervallo di 15 minuti per accodare e creare un nuovo indice
                    {
                        posToUpdate = -1;
                        DataView dv = dt.DefaultView;
                        dv.Sort = dt.Columns[2].ColumnName + " Desc";
                        DataTable sortedDT = dv.ToTable();

                        for (int cont = 0; cont < sortedDT.Rows.Count; cont++)
                        {
                            if (sortedDT.Rows[cont][2].ToInt32() == (int)optype)
                            {
                                if (!(sortedDT.Rows[cont][1].ToDateTime().AddMinutes(15) > dtMax) && sortedDT.Rows[cont][4].ToString().IndexOf(Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.PCCode) >= 0) // se oltre l'intervallo e stesso PC
                                    break;

                            posToUpdate = sortedDT.Rows[cont][0].ToInt32();
                            break;
                            }
                        }
                        if (posToUpdate == -1 && posToCreate != -1)
                        {
                        posToUpdate = posToCreate;
                        }
                    }
                    else
                    {
                        // Other types reuse the first row of the same type, or fall back to the
                        // free slot, which may still be -1.
                        for (int cont = 0; cont < dt.Rows.Count; cont++)
                        {
                            if (dt.Rows[cont][2].ToInt32() == (int)optype)
                            {
                                posToUpdate = dt.Rows[cont][0].ToInt32();
                                break;
                            }
                        }
                        if (posToUpdate == -1)
                        {
                            posToUpdate = posToCreate; 
                        }

                    }

                    // With a slot of -1 no record is queued, but Execute still runs.
                    if (posToUpdate != -1)
                    {
                        CreateInstallerDataRecord(posToUpdate, dtMax, optype);
                    }

                    //1.5.24 gestione manuale/wizard
                    if (optype == EnumECUCfgOperationType.Parameter_Change & recordInformational)
                    {
                        // This is the time CreateInstallerDataRecord compares against, so another
                        // parameter-change record within 2 minutes is dropped. It is only set when
                        // a type-3 row existed before this call.
                        Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.InstallerLastChangeWrite = DateTime.Now;
                    }
                    //1.5.23

                    Dispaccio.Instance.Plist.Execute(false, false);
                }
            }
        }

        /// <summary>
        /// Queues the parameters of slot recToWrite, with the slot number written as two digits (5
        /// becomes "05"). The record holds eight ID bytes, the date and time, the type, and an XOR
        /// checksum over the same data. Nothing is sent here; the caller's Execute sends it.
        /// </summary>
        private void CreateInstallerDataRecord(int recToWrite, DateTime lastD, EnumECUCfgOperationType optype)
        {
            if (recToWrite != -1)
            {
                if ((int)optype == 0) //1.5.23
                {
                    // A parameter-change record is dropped if InstallerLastChangeWrite is less
                    // than 2 minutes old. Records of other types are always queued.
                    if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.InstallerLastChangeWrite.AddMinutes(2) > DateTime.Now) //1.5.24 da 15 a 2
                        return;
                }
                //1.5.22 ECU_ID

                var id_string = string.Empty;
                // Without a key chip ID, the first eight bytes of the converted PCCode fill the ID
                // bytes. A code that converts to fewer than 8 bytes queues no ID bytes, yet its
                // text still feeds the checksum.
                if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.KeyChipID == null)
                {
                    // 1.5.24 BUGFIX
                    // scrivo byte a byte il PCCODE solo se lungo almeno 8 chars
                    var bytePCCode = SELTEFENConvert.StringToByteArray(Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.PCCode);
                    if (bytePCCode.Length >= 8)
                    {
                        Dispaccio.Instance.Plist.Add("DATIINST_PCCODE_" + recToWrite.ToString("00") + "_0", bytePCCode[0]);
                        Dispaccio.Instance.Plist.Add("DATIINST_PCCODE_" + recToWrite.ToString("00") + "_1", bytePCCode[1]);
                        Dispaccio.Instance.Plist.Add("DATIINST_PCCODE_" + recToWrite.ToString("00") + "_2", bytePCCode[2]);
                        Dispaccio.Instance.Plist.Add("DATIINST_PCCODE_" + recToWrite.ToString("00") + "_3", bytePCCode[3]);
                        Dispaccio.Instance.Plist.Add("DATIINST_PCCODE_" + recToWrite.ToString("00") + "_4", bytePCCode[4]);
                        Dispaccio.Instance.Plist.Add("DATIINST_PCCODE_" + recToWrite.ToString("00") + "_5", bytePCCode[5]);
                        Dispaccio.Instance.Plist.Add("DATIINST_PCCODE_" + recToWrite.ToString("00") + "_6", bytePCCode[6]);
                        Dispaccio.Instance.Plist.Add("DATIINST_PCCODE_" + recToWrite.ToString("00") + "_7", bytePCCode[7]);
                    }

                    id_string = Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.PCCode;
                }
                else
                {
                    // 1.5.23
                    var chipData = SELTEFENConvert.StringHexToArrByte(Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.KeyChipID);
                    // With a chip ID, slots _7 and _6 get the customer code bytes [0] and [1], _5
                    // and _0 get zero, and _4 to _1 get chip bytes 3 to 0. BitConverter uses
                    // machine byte order, and the chip data needs at least four bytes.
                    var customerCode = BitConverter.GetBytes(Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.KeyCustomerCode);
                    Dispaccio.Instance.Plist.Add("DATIINST_PCCODE_" + recToWrite.ToString("00") + "_7", customerCode[0]);
                    Dispaccio.Instance.Plist.Add("DATIINST_PCCODE_" + recToWrite.ToString("00") + "_6", customerCode[1]);
                    Dispaccio.Instance.Plist.Add("DATIINST_PCCODE_" + recToWrite.ToString("00") + "_5", (byte)0x00);
                    Dispaccio.Instance.Plist.Add("DATIINST_PCCODE_" + recToWrite.ToString("00") + "_4", chipData[3]);
                    Dispaccio.Instance.Plist.Add("DATIINST_PCCODE_" + recToWrite.ToString("00") + "_3", chipData[2]);
                    Dispaccio.Instance.Plist.Add("DATIINST_PCCODE_" + recToWrite.ToString("00") + "_2", chipData[1]);
                    Dispaccio.Instance.Plist.Add("DATIINST_PCCODE_" + recToWrite.ToString("00") + "_1", chipData[0]);
                    Dispaccio.Instance.Plist.Add("DATIINST_PCCODE_" + recToWrite.ToString("00") + "_0", (byte)0x00);
                    // The checksum string uses the KeyChipID text as given, not its converted
                    // bytes, framed by NUL chars and followed by customer bytes [1] and [0] as
                    // chars.
                    id_string = "\0" + Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.KeyChipID + "\0" + (char)customerCode[1] + (char)customerCode[0];
                }

                // The year is stored minus 2000, while month, day, hour and minute are stored as
                // they are. Seconds are not kept, so two records written in the same minute get
                // identical time fields.
                Dispaccio.Instance.Plist.Add("DATIINST_YEAR_" + recToWrite.ToString("00"), lastD.Year - 2000);
                Dispaccio.Instance.Plist.Add("DATIINST_MONTH_" + recToWrite.ToString("00"), lastD.Month);
                Dispaccio.Instance.Plist.Add("DATIINST_DAY_" + recToWrite.ToString("00"), lastD.Day);
                Dispaccio.Instance.Plist.Add("DATIINST_HOUR_" + recToWrite.ToString("00"), lastD.Hour);
                Dispaccio.Instance.Plist.Add("DATIINST_MIN_" + recToWrite.ToString("00"), lastD.Minute);
                Dispaccio.Instance.Plist.Add("DATIINST_TYPE_" + recToWrite.ToString("00"), optype);
                // The date fields and the type are appended to the ID string one char each, in the
                // same order they are queued. MakeCkSumXor of the result goes into the slot's CHK
                // parameter.
                var checkString = id_string + (char)(lastD.Year - 2000) + (char)lastD.Month + (char)lastD.Day + (char)lastD.Hour + (char)lastD.Minute + (char)optype; // 1.5.21+
                Dispaccio.Instance.Plist.Add("DATIINST_CHK_" + recToWrite.ToString("00"), checkString.MakeCkSumXor()); //1.4.2
            }
        }

        /// <summary>
        /// Verifica se serve aggiornare i parametri...
        /// </summary>
        /// <param name="mp"></param>
        public void TestInstallerData(MessageParameter mp)
        {
            // non si dee scrivere se:
            // read soglia PCCH o Live Checks
            var skip = false;
            // Changes to ECU_MODE_MASK, STATO_COM or STATO_ALIM never trigger a record. Neither
            // does any change while IsSkippingInstallerData is set.
            if (mp.Parameter.Name == ParametersNameList.ECU_MODE_MASK.ToString() ||
                mp.Parameter.Name == ParametersNameList.STATO_COM.ToString() ||
                mp.Parameter.Name == ParametersNameList.STATO_ALIM.ToString() ||
                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsSkippingInstallerData)
            {
                skip = true;
            }

            if (!skip)
            {
                // solo se non v'è ancora registrato qualcosa, ossia prima volta che accade
                var dt = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.DATIINST_TYPE_00.ToString());
                // Requires DATIINST_TYPE_00 to be in the parameter list. Parameters carried in the
                // same message as it are excluded from triggering a write.
                if (dt != null && mp.CodMessage != dt.CodMessage && !Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsSkippingInstallerData)
                {
                    WriteInstallerData(EnumECUCfgOperationType.Parameter_Change, false);
                }
            }
        }

        // 1.5.18
        public double CalcMediaTINJBENZ(int maxCil)
        {
            // Averages TIME_ON_INJ_N0 to TIME_ON_INJ_N(maxCil-1), counting every cylinder. A
            // maxCil of zero or less returns 0.0.
            double average = 0.0;
            int c = 0;

            for (int i = 0; i < maxCil; i++)
            {
                double val = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("TIME_ON_INJ_N" + i.ToString()).Value.ToDouble();
                average += val;
                c++;
            }
            if (c > 0)
            {
                average /= c;
            }
            return average;
        }

        public int CalcMediaTINJGAS()
        {
            // Integer average of RIS_INJ_N over cylinders whose INJ_STATUS_N is above 0. Division
            // truncates, so values 10 and 11 give 10, and no active cylinder gives 0.
            int average = 0;
            int c = 0;

            // di default allo start INJ_STATUS_N e RIS_INJG sono osservate
            int maxCyl = Dispaccio.Instance.ViewModelOneInstance.N_CIL.Value.ToInt32();

            for (int i = 0; i < maxCyl; i++)
            {
                // di default allo start INJ_STATUS_N e RIS_INJG sono osservate
                var INJ_STATUS = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("INJ_STATUS_N" + i.ToString()).Value.ToInt32(); // 0 or 3
                if (INJ_STATUS > 0)
                {
                    // The value read is RIS_INJ_N followed by the cylinder index, not RIS_INJG,
                    // despite the variable name.
                    var RIS_INJG = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("RIS_INJ_N" + i.ToString()).Value.ToInt32();
                    average += RIS_INJG;

                    // Counter per media
                    c++;
                }
            }

            if (c > 0)
            {
                average /= c;
            }
            return average;
        }

    }
}
