/*
 * Converts tuning data between a one-row "line" table indexed by pivot positions and a
 * two-dimensional carburation map, restores either form from saved files, checks engine conditions
 * during tuning, and writes file-name and note bytes into a fixed set of parameter slots. All
 * state is reached through the Dispaccio.Instance singleton: its view model, its Maps list and its
 * Plist queue, where parameter writes are collected and then sent by Plist.Execute. MapToLine
 * builds a pivot array from the map's row labels, averages map rows into the line through
 * CalcLinePivotFromMap, and rebuilds the line-map axes. LineToMap goes the other way, filling map
 * rows from line values and applying percentage corrections. Both conversions and both restores
 * first switch the supply off when STATO_COM or STATO_ALIM is nonzero.
 */
using Seltefen.Models;
using Seltefen.Priv;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Seltefen.Common
{
    public partial class Shared
    {
        /// <summary>
        /// Returns 0 when every condition holds, otherwise the code of the first failing check,
        /// tested in this order: 3 when VK_MASK is off, 2 when rpm has stayed low too long (only
        /// when checkRPM is true), 6 when STATO_COM differs from tipoAlim (tipoAlim -1 skips this
        /// test), and 6 when MON_FINE_GAS_MASK is set. The low-rpm counter in ApplicationStatus is
        /// shared between calls, so the method is meant to be called repeatedly.
        /// </summary>
        private int TuneCheckEngineON(bool checkRPM, int tipoAlim)
        {
            int check = 0;
            if (!Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool) {
                check = 3;
            }
            if (check == 0 && checkRPM) {
                // A zero reading counts as low rpm even if TUNE_RpmMinimi is zero or negative.
                if (Dispaccio.Instance.ViewModelOneInstance.RPM_EX.ValueDouble < Dispaccio.Instance.ViewModelOneInstance.TUNE_RpmMinimi || Dispaccio.Instance.ViewModelOneInstance.RPM_EX.ValueDouble ==0) {
                    // The test happens before the decrement, so with TUNE_MaxCutOff = 3 the
                    // counter is seen as 3, 2, 1, 0 and then -1, and the fifth consecutive low-rpm
                    // call returns 2.
                    if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMAXCUTOFFCNT < 0) {
                        //Se 5 secondi a 20ms
                        check = 2;
                    }
                    // The counter keeps decreasing on every low-rpm call, including calls that
                    // return 2, and stays negative until rpm recovers.
                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMAXCUTOFFCNT--;
                }else {
                    // Any call with rpm at or above the minimum rearms the counter to its full
                    // value.
                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMAXCUTOFFCNT = Dispaccio.Instance.ViewModelOneInstance.TUNE_MaxCutOff;
                }
            }
            if (check == 0 && tipoAlim != -1 && SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.STATO_COM.Value) != tipoAlim) {
                check = 6;
            }
            if (check == 0 && Dispaccio.Instance.ViewModelOneInstance.MON_FINE_GAS_MASK.ValueBool) {
                check = 6;
            }
            return check;
        }
        /// <summary>
        /// Spalma riga pivot fra punti di cambio contro pivot
        /// </summary>
        public DataTable LineFullFromPivot(int[] pivotList, DataTable lin) {
            // Sorting changes the caller's array and moves the 255 sentinels to the end. The pair
            // loop below then stops interpolating at the first sentinel.
            Array.Sort(pivotList);
            for (int pivotIndex = 0; pivotIndex < pivotList.Length - 1; pivotIndex++) {
                // Pairs that involve the unused-slot value 255 are skipped, so those columns keep
                // their current values.
                if (pivotList[pivotIndex] != 255 && pivotList[pivotIndex + 1] != 255) {
                    int diffX = pivotList[pivotIndex + 1] - pivotList[pivotIndex];
                    // Duplicate pivots give diffX = 0 and are skipped, which avoids dividing by
                    // zero.
                    if (diffX > 0) {
                        // Column 0 holds the row label, so pivot p is stored in column p + 1.
                        // Example: pivots 0 and 4 with values 10 in column 1 and 18 in column 5
                        // give diffY = 2.
                        decimal diffY = (SELTEFENConvert.ToDecimal(lin.Rows[0][pivotList[pivotIndex + 1] + 1]) - SELTEFENConvert.ToDecimal(lin.Rows[0][pivotList[pivotIndex] + 1])) / SELTEFENConvert.ToDecimal(diffX);
                        for (int i = 1; i < diffX; i++) {
                            int iCurr = pivotList[pivotIndex] + i + 1;
                            // Continuing the example, columns 2, 3 and 4 receive 12, 14 and 16,
                            // each rounded to two decimals. The pivot columns themselves are never
                            // changed.
                            lin.Rows[0][iCurr] = Math.Round((SELTEFENConvert.ToDecimal(lin.Rows[0][pivotList[pivotIndex] + 1]) + (diffY * i)), 2);
                        }
                    }
                }
            }
            return lin;
        }
        /// <summary>
        /// Interpolates the current Line grid contents and writes them back without the full-write
        /// flag.
        /// </summary>
        public void LineCalcFromPivotAndUpdate(int[] pivotList) {
            DataTable lin = Dispaccio.Instance.ViewModelOneInstance.Line.DataXGrid.ToTable();
            LineCalcFromPivotAndUpdate(pivotList, lin, false);
        }
        /// <summary>
        /// Interpolates lin, copies every column of row 0 into the LINE map as absolute values,
        /// mirrors them into dataToShow so the display matches, and then writes the Line map. When
        /// no LINE map exists nothing is copied or written, but the online notify still runs.
        /// </summary>
        public void LineCalcFromPivotAndUpdate(int[] pivotList, DataTable lin, bool WriteAll) {
            DataTable lin1 = LineFullFromPivot(pivotList, lin);
            var linMap = Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (int)EnumMapType.LINE);
            if (linMap != null) {
                for (int colIndex = 0; colIndex < lin1.Columns.Count; colIndex++) {
                    linMap.SetValue(0, colIndex, lin1.Rows[0][colIndex], EnumMapChangeMode.Assoluto);
                    linMap.dataToShow.Rows[0][colIndex] = lin1.Rows[0][colIndex];
                }
                Dispaccio.Instance.ViewModelOneInstance.Line.WriteMap(WriteAll);
            }
            // The notify is only sent in Online working mode, so offline editing changes the map
            // data without raising it.
            if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.Online) {
                Dispaccio.Instance.ViewModelOneInstance.Line.Notify();
            }
        }
        /// <summary>
        /// Converts the current carburation map into line form. It uses the map's row labels as
        /// pivot positions, averages map rows into line values, aligns the line-map axes with the
        /// map, clears the dependent maps and queues the mode flags.
        /// </summary>
        public void MapToLine() {
         
            // The supply is switched off before any map changes. Unlike LineToMap, this method
            // does not wait for both states to reach zero.
            if (Dispaccio.Instance.ViewModelOneInstance.STATO_COM.ValueDouble != 0 || Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.ValueDouble != 0) {
                if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.Online) {
                    SwitchAlim(0);
                }
                else {
                    SwitchAlimOffLine();
                }
            }
            Dispaccio.Instance.ViewModelOneInstance.AdaptMapIsto.EraseMap();

            // The five acquisition and tuning masks are only queued here. They are sent by the
            // Plist.Execute call further down, together with the other queued values.
            if (Dispaccio.Instance.ViewModelOneInstance.MON_ACQ_MAP_MASK.ValueBool) {
                Dispaccio.Instance.Plist.Add("MON_ACQ_MAP_MASK", 0);
                Dispaccio.Instance.Plist.Add("ABILACQ_MAP_MASK", 0);
                Dispaccio.Instance.Plist.Add("MAP_MODE_MASK", 0);
                Dispaccio.Instance.Plist.Add("CLIENT_TUNE_MASK", 0);
                Dispaccio.Instance.Plist.Add("BLOCCA_PETR_MASK", 0);
            }
            var rett = Dispaccio.Instance.ViewModelOneInstance.GetMapsDataByType((int)EnumMapType.MAP);
            var ret = rett.DataXGrid.ToTable();
            // A simplified map, or one with more than 20 rows, is switched with
            // SwitchMapFullShort(1) first, and the table is read again below because the switch
            // can change the grid rows.
            if (Dispaccio.Instance.ViewModelOneInstance.SIMPMAPMASK_EX.ValueBool||ret.Rows.Count >20) {
                Dispaccio.Instance.ViewModelOneInstance.SIMPMAPMASK_EX.ValueBool = false;
                rett.SwitchMapFullShort(1);
            }
            ret = rett.DataXGrid.ToTable();
            // All 32 slots start at 255, the value LineFullFromPivot treats as unused. Slot 0 is
            // the pivot at position 0.
            int[] piv = new int[32];
            for (int i = 0; i < 32; i++) {
                piv[i] = 255;
            }
            piv[0] = 0;
            for (int i = 1; i < ret.Rows.Count; i++) {
                // A row label divided by 0.128 gives the pivot position. For example, a label of
                // 1.024 gives pivot 8.
                piv[i] = SELTEFENConvert.ToInt32(SELTEFENConvert.ToDecimal(ret.Rows[i][0]) / 0.128m);//0.128m
            }
            // 0xC3 marks the final pivot. With the +1 column offset it lands on column 196, the
            // column CalcLinePivotFromMap fills with the last averaged value.
            piv[ret.Rows.Count] = 0xC3;//Finale (forzo sempre fine man)
            var linrett = Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (int)EnumMapType.LINE);
         
            // TIPO_CARB_MASK selects the narrower 5-column averaging in CalcLinePivotFromMap.
            linrett = CalcLinePivotFromMap(linrett, piv, ret, Dispaccio.Instance.ViewModelOneInstance.TIPO_CARB_MASK.ValueBool);
            // The pivot list receives the same array and the freshly calculated line data, so the
            // pivot display matches the values just written.
            Dispaccio.Instance.ViewModelOneInstance.PivotList.SetAllPivot(piv, linrett.dataToUse);
            var linCarburation = Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (int)EnumMapType.LINE_MAP_CARBURATION);
            // When the line map reads its X axis with a different command than the MAP, its axes
            // are rebuilt from the map's labels. Otherwise the MAP's four axis dictionaries are
            // copied as new dictionaries.
            if (linCarburation.CodCommandReadAxisX != Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (int)EnumMapType.MAP).CodCommandReadAxisX) {
                linCarburation.yAxisMapped[0] = 0;
                for (int i = 0; i < ret.Rows.Count; i++) {
                    // The key taken is the one at position i + 1 in the dictionary's enumeration.
                    // A row label of 0.128 is stored as 128.
                    linCarburation.yAxisMapped[linCarburation.yAxisMapped.ElementAt(i + 1).Key] = SELTEFENConvert.ToInt32(SELTEFENConvert.ToDecimal(ret.Rows[i][0]) * 1000);//0,128*1000=128
                }
                linCarburation.xAxisMapped[0] = 0;
                for (int i = 1; i < ret.Columns.Count; i++) {
                    // Column names of the map (from index 1) become the X axis values of the line
                    // map, starting from the second key.
                    linCarburation.xAxisMapped[linCarburation.xAxisMapped.ElementAt(i).Key] = SELTEFENConvert.ToInt32(ret.Columns[i].ColumnName);
                }
                Dispaccio.Instance.ViewModelOneInstance.LineMapCarburation.WriteAxis();
            }
            else {
                linCarburation.xAxisConversion = new Dictionary<int, int>(Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (int)EnumMapType.MAP).xAxisConversion);
                linCarburation.xAxisMapped = new Dictionary<int, int>(Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (int)EnumMapType.MAP).xAxisMapped);
                linCarburation.yAxisConversion = new Dictionary<int, int>(Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (int)EnumMapType.MAP).yAxisConversion);
                linCarburation.yAxisMapped = new Dictionary<int, int>(Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (int)EnumMapType.MAP).yAxisMapped);
            }
            Dispaccio.Instance.ViewModelOneInstance.LineMapCarburation.EraseMap();
            //va messo dopo la carburation perchè nel caso carburation
            Dispaccio.Instance.ViewModelOneInstance.TMPVACSTABILITY.Value = 1000;
            Dispaccio.Instance.ViewModelOneInstance.MAPVACMODE.Value = false;
            Dispaccio.Instance.ViewModelOneInstance.ABILVACCAMPBENZ.Value = false;

            // MAT_RETTA_MASK is queued true here. LineToMap queues it false, so this flag follows
            // the direction of the last conversion.
            Dispaccio.Instance.Plist.Add("OFFSET_MAP", 0);
            Dispaccio.Instance.Plist.Add("MAT_RETTA_MASK", true);

            Dispaccio.Instance.Plist.Execute(false, true);
            Dispaccio.Instance.ViewModelOneInstance.LineCampBenz.EraseMap();
            Dispaccio.Instance.ViewModelOneInstance.LineCampGas.EraseMap();
        }
        /// <summary>
        /// Converts the line back into the carburation map. Each map row is filled from the line
        /// value at the matching position, scaled by the LINE map's KConv, then raised by any
        /// nonzero percentages found in the line-map carburation table, and finally the map (and
        /// its axis, if rebuilt) is written.
        /// </summary>
        public void LineToMap() {

            if (Dispaccio.Instance.ViewModelOneInstance.STATO_COM.ValueDouble != 0 || Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.ValueDouble != 0) {
                if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.Online) {
                    SwitchAlim(0);
                    var loop = true;
                    // Online mode blocks the calling thread, polling every 50 ms with no timeout,
                    // until both STATO_COM and STATO_ALIM read zero.
                    while (loop) {
                        if (Dispaccio.Instance.ViewModelOneInstance.STATO_COM.ValueDouble == 0 && Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.ValueDouble == 0) {
                            loop = false;
                        }
                        else {
                            System.Threading.Thread.Sleep(50);
                        }
                    };
                }
                else {
                    SwitchAlimOffLine();
                }
            }
            Dispaccio.Instance.Plist.Add("MAPVACMODE", false);
            Dispaccio.Instance.Plist.Add("ABILVACCAMPBENZ", false);
            Dispaccio.Instance.Plist.Add("OFFSET_MAP", 0);

            Dispaccio.Instance.ViewModelOneInstance.LineCampBenz.EraseMap();
            Dispaccio.Instance.ViewModelOneInstance.LineCampGas.EraseMap();
            var rett = Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (int)EnumMapType.MAP);
            // The simplified-map flag, or a carburation grid with more than 20 rows, forces
            // SwitchMapFullShort(1) before the axes are read.
            if (Dispaccio.Instance.ViewModelOneInstance.SIMPMAPMASK_EX.ValueBool || Dispaccio.Instance.ViewModelOneInstance.Carburation.DataXGrid.ToTable().Rows.Count > 20) {
                Dispaccio.Instance.ViewModelOneInstance.SIMPMAPMASK_EX.ValueBool = false;
                Dispaccio.Instance.ViewModelOneInstance.Carburation.SwitchMapFullShort(1);
            }
            var d = Dispaccio.Instance.ViewModelOneInstance.LineMapCarburation.DataXGrid.ToTable();
            bool cambiaasseOriginale = true;
            // When the two maps use different X-axis read commands, the MAP's Y axis is rebuilt
            // from the line-map row labels and written to the device. Otherwise the line map's
            // axis dictionaries are copied over.
            if (rett.CodCommandReadAxisX != Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (int)EnumMapType.LINE_MAP_CARBURATION).CodCommandReadAxisX) {
                //setto X asse Y con valori rpm rilevati
                cambiaasseOriginale = false;
                int countDD = 1;//comincio dalla seconda riga perchè la prima è l'indice riga.
                for (int i = 0; i < rett.yAxisMapped.Count; i++) {
                    if (rett.RowVisible(i)) {
                        // Example: a label of 1.0 gives 1000 / 128, about 7.8, which is converted
                        // to an integer and multiplied back by 128, so the result is always a
                        // multiple of 128.
                        int rpm = SELTEFENConvert.ToInt32((SELTEFENConvert.ToDecimal(d.Rows[countDD][0]) * 1000) / 128) * 128;//non devo andare perfettamente su rpm quindi forzo tra uno e l'altro (128)
                        var mappa = Dispaccio.Instance.ViewModelOneInstance.Carburation;
                        // Values above the carburation map's largest convertible value are clamped
                        // to it.
                        if (rpm > mappa.YAxisMaxConversionValue) {
                            rpm = mappa.YAxisMaxConversionValue;
                        }
                        rett.yAxisMapped[i] = rpm;
                        countDD++;

                    }
                }
                //setting di valore colonna 0 e colonna 1 uguali per rispettare il ciglia.
                int lastDir = 0;
                int lastSigl = 0;
                // Walks the axis from the top down. lastDir remembers the last visible row and
                // lastSigl the last hidden row seen. When a visible row follows a hidden one, that
                // hidden row gets the midpoint of its two visible neighbours. Only the hidden row
                // nearest below lastDir is filled in each gap.
                for (int i = rett.yAxisMapped.Count - 1; i >= 0; i--) {
                    if (rett.RowVisible(i)) {
                        if (lastSigl > i) {
                            if (lastDir > 0) {
                                // The subtraction and halving are integer arithmetic. Example:
                                // neighbours 2048 and 1024 give 512 + 1024 = 1536, which is
                                // already a multiple of 128.
                                decimal midValueY = (rett.yAxisMapped[lastDir] - rett.yAxisMapped[i]) / 2 + rett.yAxisMapped[i];
                                midValueY = Math.Round((midValueY / 128), 0) * 128;
                                rett.yAxisMapped[lastSigl] = (int)midValueY;
                                lastSigl = 0;
                                lastDir = i;
                            }
                        }
                        else {
                            lastDir = i;
                        }
                    }
                    else {
                        lastSigl = i;
                    }
                }
                // Entry 1 is forced equal to entry 0 after the midpoint pass, so any value the
                // pass gave it is overwritten.
                rett.yAxisMapped[1] = rett.yAxisMapped[0];
                rett.RecalcAxisConversion();
                // The rebuilt axis conversion is sent before the map values are recalculated
                // below.
                Dispaccio.Instance.MotoreComunicazione.WriteAxisLocking(rett.CodMap, false);
            }
            else {
                rett.xAxisConversion = new Dictionary<int, int>(Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (int)EnumMapType.LINE_MAP_CARBURATION).xAxisConversion);
                rett.xAxisMapped = new Dictionary<int, int>(Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (int)EnumMapType.LINE_MAP_CARBURATION).xAxisMapped);
                rett.yAxisConversion = new Dictionary<int, int>(Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (int)EnumMapType.LINE_MAP_CARBURATION).yAxisConversion);
                rett.yAxisMapped = new Dictionary<int, int>(Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (int)EnumMapType.LINE_MAP_CARBURATION).yAxisMapped);

            }
            // Default values for the kit are loaded into the map before it is overwritten. When
            // the displayed data comes back empty, the ECU original is used instead.
            LoadMapFromDefault(Dispaccio.Instance.ViewModelOneInstance.FirmManager.KitCodKit, rett);
            if (rett.dataToShow.Rows.Count == 0) {
                rett.dataToShow = rett.dataOriginalFromEcu.Copy();
            }

            //draw map
            bool InterventoFixVisualizzazione = false;
            // When fewer rows are shown than the axis defines, the map is switched to full form so
            // that dataToUse covers every row, and the flag makes sure the switch is called again
            // after filling.
            if (rett.dataToShow.Rows.Count < rett.yAxisLength) {
                Dispaccio.Instance.ViewModelOneInstance.Carburation.SwitchMapFullShort(0);
                InterventoFixVisualizzazione = true;
            }
            var da = Dispaccio.Instance.ViewModelOneInstance.Line.DataXGrid.ToTable();
            decimal KConv = Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (int)EnumMapType.LINE).KConv;
            for (int row = 0; row < rett.dataToUse.Rows.Count; row++) {
                // A row label times 1000 divided by 128 gives the line position. Example: 1.024
                // gives 8, so column 9 of the line is read. Values above 500 are taken as labels
                // already scaled by 1000 and are divided back.
                int y = SELTEFENConvert.ToInt32(SELTEFENConvert.ToDecimal(rett.dataToUse.Rows[row][0]) * 1000/128);//purtroppo le label dei map sono da 0 a 32 *128
                if (y > 500) {
                    y = y / 1000;//purtroppo la label qua sotto è x32 dove l'indice
                }
                for (int col = 1; col < rett.dataToUse.Columns.Count; col++) {
                    // Every data column of the row gets the same value: the line value times
                    // KConv, converted to an integer.
                    rett.dataToUse.Rows[row][col] = SELTEFENConvert.ToInt32(SELTEFENConvert.ToDecimal(da.Rows[0][y + 1]) * KConv);
                }
            }
            // salv keeps the uncorrected values for the label lookups below, and
            // dataOriginalFromEcu is updated so that the filled map becomes the new reference.
            var salv = rett.dataToUse.Copy();
            rett.dataOriginalFromEcu = rett.dataToUse.Copy();
            if (InterventoFixVisualizzazione) {
                Dispaccio.Instance.ViewModelOneInstance.Carburation.SwitchMapFullShort(0);
            }
            bool aggiornaMap = false;
            // Each nonzero cell of the line-map carburation table is a percentage correction. It
            // goes to the map cell with the largest row label not above the cell's row value and
            // the largest column not above its column value.
            for (int row = 0; row < d.Rows.Count; row++) {
                for (int col = 1; col < d.Columns.Count; col++) {
                    int gas = SELTEFENConvert.ToInt32(d.Rows[row][col]);
                    if (gas != 0) {
                        aggiornaMap = true;
                        decimal ddRow = SELTEFENConvert.ToDecimal(d.Rows[row][0]);
                        decimal ddCol = SELTEFENConvert.ToDecimal(d.Columns[col].ColumnName);

                        int idxRow = 0;
                        int idxCol = 1;
                        for (int i = 0; i < salv.Rows.Count; i++) {
                            // The lookup compares row labels rounded to the nearest 0.5 step.
                            if (Math.Round(SELTEFENConvert.ToDecimal(salv.Rows[i][0]) / 0.5M, 1) * 0.5M <= ddRow) {
                                idxRow = i;

                            }
                        }
                        for (int i = 1; i < salv.Columns.Count; i++) {
                            // The lookup compares column names rounded to the nearest multiple of
                            // 250.
                            if ((int)(Math.Round(SELTEFENConvert.ToDecimal(salv.Columns[i].ColumnName) / 250) * 250) <= ddCol) {
                                idxCol = i;
                            }
                        }
                        // Hidden columns and rows step back to the nearest visible one. Reaching
                        // column 0 or row -1 means no target, and the correction is dropped.
                        while (idxCol > 0 && !rett.ColVisible(idxCol)) {
                            idxCol--;
                        }
                        while (idxRow > -1 && !rett.RowVisible(idxRow)) {
                            idxRow--;
                        }
                        if (idxRow > -1 && idxCol > 0) {
                            // Example: a cell of 200 with gas = 10 becomes 220. Several
                            // corrections that land on the same cell compound, because each one
                            // reads the already corrected value.
                            rett.dataToUse.Rows[idxRow][idxCol] = SELTEFENConvert.ToInt32(SELTEFENConvert.ToDecimal(rett.dataToUse.Rows[idxRow][idxCol]) + SELTEFENConvert.ToDecimal(rett.dataToUse.Rows[idxRow][idxCol]) * ((decimal)gas / 100));
                        }
                    }
                }
            }
            // RecalcMap only runs when at least one correction was applied.
            if (aggiornaMap) {
                rett.RecalcMap();
             }
            // The map is always written in full. The axis is written only when it was rebuilt
            // above.
            Dispaccio.Instance.ViewModelOneInstance.Carburation.WriteMap(true);
            if (!cambiaasseOriginale) {
                Dispaccio.Instance.ViewModelOneInstance.Carburation.WriteAxis();
            }

            Dispaccio.Instance.Plist.Add("MAT_RETTA_MASK", false);
            Dispaccio.Instance.Plist.Execute(false, true);
            Dispaccio.Instance.ViewModelOneInstance.AdaptMapIsto.EraseMap();
        }
        /// <summary>
        /// Switches the supply off, then reloads the line-side configuration from the line-to-map
        /// saving file and writes it back: pivot map, line, line-map axis and data, the five mode
        /// parameters and both compensation maps. Kit defaults are loaded afterwards even when
        /// reading the file fails.
        /// </summary>
        public void ResoreSavedLine() {

            if (Dispaccio.Instance.ViewModelOneInstance.STATO_COM.ValueDouble != 0 || Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.ValueDouble != 0) {
                if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.Online) {
                    SwitchAlim(0);
                    var loop = true;
                    while (loop) {
                        if (Dispaccio.Instance.ViewModelOneInstance.STATO_COM.ValueDouble == 0 && Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.ValueDouble == 0) {
                            loop = false;
                        }
                        else {
                            System.Threading.Thread.Sleep(50);
                        }
                    };
                }
                else {
                    SwitchAlimOffLine();
                }
            }
            if (ReadConfigurationFromFile(Dispaccio.Instance.Folders.LineToMapSavingFile) == EnumReadDataFile.Completed) {
                // The five parameter values below are taken from the values loaded from the file,
                // so they need a Completed read first.
                Dispaccio.Instance.ViewModelOneInstance.PivotMap.WriteMap(true);//non dovrebbe servire ma per forzare il notify di aggiorno la line lo tengo.
                Dispaccio.Instance.ViewModelOneInstance.Line.WriteMap(true);
                Dispaccio.Instance.ViewModelOneInstance.LineMapCarburation.WriteAxis();
                Dispaccio.Instance.ViewModelOneInstance.LineMapCarburation.WriteMap(true);
                Dispaccio.Instance.ViewModelOneInstance.TMPVACSTABILITY.Value = Dispaccio.Instance.GetMessageParameter("TMPVACSTABILITY").ValoreFromLoadedFile;
                Dispaccio.Instance.ViewModelOneInstance.MAPVACMODE.Value = Dispaccio.Instance.GetMessageParameter("MAPVACMODE").ValoreFromLoadedFile;
                Dispaccio.Instance.ViewModelOneInstance.ABILVACCAMPBENZ.Value = Dispaccio.Instance.GetMessageParameter("ABILVACCAMPBENZ").ValoreFromLoadedFile;
                Dispaccio.Instance.ViewModelOneInstance.OFFSET_MAP.Value = Dispaccio.Instance.GetMessageParameter("OFFSET_MAP").ValoreFromLoadedFile;
                Dispaccio.Instance.ViewModelOneInstance.MAT_RETTA_MASK.Value = Dispaccio.Instance.GetMessageParameter("MAT_RETTA_MASK").ValoreFromLoadedFile;
                Dispaccio.Instance.ViewModelOneInstance.LineCampBenz.WriteMap(true);
                Dispaccio.Instance.ViewModelOneInstance.LineCampGas.WriteMap(true);
            }
            // Runs whatever the file result was, with the same kit code used by LineToMap.
            LoadDefaultFromKIT(Dispaccio.Instance.ViewModelOneInstance.FirmManager.KitCodKit, true);

        }
        /// <summary>
        /// Restores the map side from the map-to-line saving file after the same supply shutdown
        /// and wait: mode parameters, carburation axis and data, and the adaptive map. The
        /// compensation maps are erased rather than restored.
        /// </summary>
        public void ResoreSavedMap() {

            if (Dispaccio.Instance.ViewModelOneInstance.STATO_COM.ValueDouble != 0 || Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.ValueDouble != 0) {
                if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.Online) {
                    SwitchAlim(0);
                    var loop = true;
                    while (loop) {
                        if (Dispaccio.Instance.ViewModelOneInstance.STATO_COM.ValueDouble == 0 && Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.ValueDouble == 0) {
                            loop = false;
                        }
                        else {
                            System.Threading.Thread.Sleep(50);
                        }
                    };
                }
                else {
                    SwitchAlimOffLine();
                }
            }
            if (ReadConfigurationFromFile(Dispaccio.Instance.Folders.MapToLineSavingFile) == EnumReadDataFile.Completed) {
                Dispaccio.Instance.ViewModelOneInstance.TMPVACSTABILITY.Value = Dispaccio.Instance.GetMessageParameter("TMPVACSTABILITY").ValoreFromLoadedFile;
                Dispaccio.Instance.ViewModelOneInstance.MAPVACMODE.Value = Dispaccio.Instance.GetMessageParameter("MAPVACMODE").ValoreFromLoadedFile;
                Dispaccio.Instance.ViewModelOneInstance.ABILVACCAMPBENZ.Value = Dispaccio.Instance.GetMessageParameter("ABILVACCAMPBENZ").ValoreFromLoadedFile;
                Dispaccio.Instance.ViewModelOneInstance.OFFSET_MAP.Value = Dispaccio.Instance.GetMessageParameter("OFFSET_MAP").ValoreFromLoadedFile;
                Dispaccio.Instance.ViewModelOneInstance.MAT_RETTA_MASK.Value = Dispaccio.Instance.GetMessageParameter("MAT_RETTA_MASK").ValoreFromLoadedFile;
                // The axis is written before the map data, in the same order used elsewhere in
                // this file.
                Dispaccio.Instance.ViewModelOneInstance.Carburation.WriteAxis();
                Dispaccio.Instance.ViewModelOneInstance.Carburation.WriteMap(true);
                Dispaccio.Instance.ViewModelOneInstance.LineCampBenz.EraseMap();
                Dispaccio.Instance.ViewModelOneInstance.LineCampGas.EraseMap();
                Dispaccio.Instance.ViewModelOneInstance.AdaptMapIsto.WriteMap(true);
            }
            // Kit defaults are loaded even when reading the file did not complete.
            LoadDefaultFromKIT(Dispaccio.Instance.ViewModelOneInstance.FirmManager.KitCodKit, true);
        }

        /// <summary>
        /// Builds line pivot values from map table d. Each of rows 1 to 11 is averaged over its
        /// first data columns and written into row 0 of rett at the column for that row's pivot. A
        /// null rett is returned unchanged, and d must have at least 12 rows.
        /// </summary>
        public Map CalcLinePivotFromMap(Map rett, int[] pivi, DataTable d, bool metano) {
            //ritorna mappa line pivot
  
                if (rett != null) {
                    int error = 0;
                    // Every cell is cleared first, so columns not set below stay 0 until
                    // LineFullFromPivot interpolates them.
                    rett.SetAllCells(0);

                    // A display table with only the label column is rebuilt from dataToUse before
                    // values are set.
                    if (rett.dataToShow.Columns.Count <= 1) {
                        rett.dataToShow = rett.dataToUse.Copy();
                    }
                    if (error == 0) {
                        int start = 1;
                        int end = 11;
                        decimal sum = 0;
                        int rangeMaxCol = 10;
                        // With metano set, only the first 5 data columns are averaged instead of
                        // 10.
                        if (metano) {
                            rangeMaxCol = 5;
                        }
                        // Row 0 of d is not read. Rows 1 through 11 correspond to pivots pivi[1]
                        // through pivi[11].
                        for (int i = start; i <= end; i++) {
                            sum = 0;
                            for (int j = 0; j < rangeMaxCol; j++) {//somma i primi 10
                                sum += SELTEFENConvert.ToDecimal(d.Rows[i][j + 1]);
                            }
                            sum = sum / rangeMaxCol;
                            // The average is divided by KConv and rounded to two decimals.
                            // Example: an average of 50 with KConv 0.5 gives 100.
                            sum = Math.Round(sum / rett.KConv, 2);
                            // The first row's value also fills column 1, pivot position 0, so the
                            // line starts with the same value as its first pivot.
                            if (i == 1) {
                                rett.SetValue(0, 1, sum, EnumMapChangeMode.Assoluto);//prima colonna è lo 0.
                            }
                            // Continuing the example, with pivi[3] = 16 the value 100 goes to
                            // column 17.
                            rett.SetValue(0, pivi[i] + 1, sum, EnumMapChangeMode.Assoluto);
                        }
                        // The row 11 average is repeated at column 196, the column of the 0xC3 end
                        // pivot.
                        rett.SetValue(0, 196, sum, EnumMapChangeMode.Assoluto);
                    }
                }
                return rett;
        }

        /// <summary>
        /// Writes the ECU file name and installer note one byte per parameter. The number of slots
        /// is the number of consecutive BIF_NOME_FILE_nn and BIF_NOTE_FILE_nn parameters found, and
        /// the installer-data skip flag is held true while they are sent.
        /// </summary>
        public void WriteInfoFile() {
            // The count is one for each consecutive BIF_ parameter that exists from index 00
            // upward. The first missing index stops the count.
            int countFileName = 0;
            int countNote = 0;
            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsSkippingInstallerData = true;
            for (int i = 0; i < 255; i++) {
                string name = "BIF_NOME_FILE_" + i.ToString("00");
                var resName = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(name);
                if (resName == null || !resName.Exist) {
                    break;
                }
                countFileName += 1;
            }
            for (int i = 0; i < 255; i++) {
                string name = "BIF_NOTE_FILE_" + i.ToString("00");
                var resName = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(name);
                if (resName == null || !resName.Exist) {
                    break;
                }
                countNote += 1;
            }
            // Each byte goes to its own slot. Text longer than the slot count is cut off, and
            // shorter text is padded with spaces (byte 32).
            byte[] buffer = SELTEFENConvert.StringToByteArray(Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.FileNameIntoECU);
            for (int i = 0; i < countFileName; i++) {
                if (buffer.Length > i) {
                    Dispaccio.Instance.Plist.Add("BIF_NOME_FILE_" + i.ToString("00"), buffer[i]);
                }
                else {
                    Dispaccio.Instance.Plist.Add("BIF_NOME_FILE_" + i.ToString("00"), (byte)((char)32));
                }
            }
            buffer = SELTEFENConvert.StringToByteArray(Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.FileManagerNote);
            for (int i = 0; i < countNote; i++) {
                if (buffer.Length > i) {
                    Dispaccio.Instance.Plist.Add("BIF_NOTE_FILE_" + i.ToString("00"), buffer[i]);
                }
                else {
                    Dispaccio.Instance.Plist.Add("BIF_NOTE_FILE_" + i.ToString("00"), (byte)((char)32));
                }
            }
            // Only the name and note bytes queued here are sent by this call, after which the skip
            // flag is cleared.
            Dispaccio.Instance.Plist.Execute(false, true, true);
            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsSkippingInstallerData = false;
        }
    }
}
