/*
 * Converts between the simplified type 0 map and the single-row type 7 line. MapToLine derives
 * pivot positions from the map's row axis and pivot values from averaged map rows.
 * LineFullFromPivot fills the line by linear interpolation between pivots. LineToMap rebuilds the
 * map from that line plus percent corrections held in LineMapCarburation. Maps are found in
 * Dispaccio.Instance.Maps by Type (0, 7, 10), and parameters are queued with Plist.Add before a
 * Plist.Execute call. The conversion and restore methods first turn supply off when STATO_COM or
 * STATO_ALIM is nonzero; the restore methods then reload saved settings from files and kit
 * defaults.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Windows;
using Seltefen.Models;
using Seltefen.Priv;
using Microsoft.Win32;

namespace Seltefen.Common
    {
    public partial class Shared
        {
        /// <summary>
        /// Returns 0 when tuning can proceed, otherwise the code of the first failing check: 3 when
        /// VK_MASK is off, 2 when RPM has stayed low too long, 6 when STATO_COM differs from
        /// tipoAlim or MON_FINE_GAS_MASK is set. Each check runs only while okControl is still 0,
        /// so the earlier code wins.
        /// </summary>
        private int TuneCheckEngineON(bool checkRPM, int tipoAlim)
            {
            int okControl = 0;

            if (!Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool)
                okControl = 3;

            if (okControl == 0 && checkRPM)
                {
                // Low or zero RPM counts TUNEMAXCUTOFFCNT down, and the failure is reported only
                // once the counter is already negative. With TUNE_MaxCutOff 3, four low readings
                // take it through 3, 2, 1, 0 to -1, and the fifth returns 2. The counter keeps
                // falling while RPM stays low.
                if (Dispaccio.Instance.ViewModelOneInstance.RPM_EX.ValueDouble < Dispaccio.Instance.ViewModelOneInstance.TUNE_RpmMinimi ||
                    Dispaccio.Instance.ViewModelOneInstance.RPM_EX.ValueDouble == 0)
                    {
                    if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMAXCUTOFFCNT < 0)
                        okControl = 2;
                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMAXCUTOFFCNT--;
                    }
                else
                    {
                    // Any reading at or above TUNE_RpmMinimi resets the countdown, so only
                    // consecutive low readings count.
                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMAXCUTOFFCNT = Dispaccio.Instance.ViewModelOneInstance.TUNE_MaxCutOff;
                    }
                }

            // A tipoAlim of -1 skips the supply-type comparison.
            if (okControl == 0 && tipoAlim != -1)
                {
                if (Common.SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.STATO_COM.Value) != tipoAlim)
                    okControl = 6;
                }

            if (okControl == 0 && Dispaccio.Instance.ViewModelOneInstance.MON_FINE_GAS_MASK.ValueBool)
                okControl = 6;

            return okControl;
            }

        public DataTable LineFullFromPivot(int[] pivotList, DataTable lin)
            {
            // Sorts the caller's array in place. Slots holding 255, the unused marker MapToLine
            // writes, move to the end, and the loop walks pivots in ascending order.
            Array.Sort(pivotList);

            for (int e = 0; e < pivotList.Length - 1; e++)
                {
                // A pair is interpolated only when both sides are real pivots. Duplicate pivots
                // give pvt_dif 0 and are skipped.
                if (pivotList[e] != 255 && pivotList[e + 1] != 255)
                    {
                    // Pivot p lives in column p+1 of row 0; column 0 is never written.
                    int pvt_dif = pivotList[e + 1] - pivotList[e];
                    if (pvt_dif > 0)
                        {
                        // Slope per column. Example: pivots 0 and 4, with 10 in column 1 and 18 in
                        // column 5, give (18-10)/4 = 2.
                        decimal val_dif = (Common.SELTEFENConvert.ToDecimal(lin.Rows[0][pivotList[e + 1] + 1]) - Common.SELTEFENConvert.ToDecimal(lin.Rows[0][pivotList[e] + 1])) / Common.SELTEFENConvert.ToDecimal(pvt_dif);
                        // Fills only the columns strictly between two pivots and leaves the pivot
                        // cells untouched. In the example, columns 2, 3 and 4 become 12, 14 and
                        // 16, rounded to two decimals.
                        for (int e_lin = 1; e_lin < pvt_dif; e_lin++)
                            {
                            int pos = pivotList[e] + e_lin + 1;
                            lin.Rows[0][pos] = Math.Round(Common.SELTEFENConvert.ToDecimal(lin.Rows[0][pivotList[e] + 1]) + val_dif * e_lin, 2);
                            }
                        }
                    }
                }
            // Returns the same table instance, modified in place.
            return lin;
            }

        /// <summary>
        /// Works on a table copy of the Line grid and writes without WriteAll.
        /// </summary>
        public void LineCalcFromPivotAndUpdate(int[] pivotList)
            {
            DataTable lin = Dispaccio.Instance.ViewModelOneInstance.Line.DataXGrid.ToTable();
            LineCalcFromPivotAndUpdate(pivotList, lin, false);
            }

        public void LineCalcFromPivotAndUpdate(int[] pivotList, DataTable lin, bool WriteAll)
            {
            // lin is filled in place, so lin_calc and lin are the same table.
            DataTable lin_calc = LineFullFromPivot(pivotList, lin);
            // Without a type 7 map, nothing is stored or written to Line; only the Notify below
            // may still run.
            Map p = Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == 7);

            if (p != null)
                {
                // Each column goes both into the map's values (absolute mode) and into its display
                // table, so both hold the same line before WriteMap.
                for (int c = 0; c < lin_calc.Columns.Count; c++)
                    {
                    p.SetValue(0, c, lin_calc.Rows[0][c], EnumMapChangeMode.Assoluto);
                    p.dataToShow.Rows[0][c] = lin_calc.Rows[0][c];
                    }

                Dispaccio.Instance.ViewModelOneInstance.Line.WriteMap(WriteAll);
                }
            // Notify runs only when the working mode's numeric value is 0.
            if ((int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == 0)
                Dispaccio.Instance.ViewModelOneInstance.Line.Notify();
            }

        public void MapToLine()
            {
            // Supply is turned off first when either state is nonzero. Unlike LineToMap, this
            // method does not wait for the states to reach 0.
            if (Dispaccio.Instance.ViewModelOneInstance.STATO_COM.ValueDouble != 0 || Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.ValueDouble != 0)
                {
                if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.Online)
                    {
                    SwitchAlim(0);
                    }
                else
                    {
                    SwitchAlimOffLine();
                    }
                }

            Dispaccio.Instance.ViewModelOneInstance.AdaptMapIsto.EraseMap();

            // When MON_ACQ_MAP_MASK is on, these five parameters are queued to 0. The
            // Plist.Execute call further down applies them together with OFFSET_MAP and
            // MAT_RETTA_MASK.
            if (Dispaccio.Instance.ViewModelOneInstance.MON_ACQ_MAP_MASK.ValueBool)
                {
                Dispaccio.Instance.Plist.Add(ParametersNameList.MON_ACQ_MAP_MASK.ToString(), 0);
                Dispaccio.Instance.Plist.Add(ParametersNameList.ABILACQ_MAP_MASK.ToString(), 0);
                Dispaccio.Instance.Plist.Add(ParametersNameList.MAP_MODE_MASK.ToString(), 0);
                Dispaccio.Instance.Plist.Add(ParametersNameList.CLIENT_TUNE_MASK.ToString(), 0);
                Dispaccio.Instance.Plist.Add(ParametersNameList.BLOCCA_PETR_MASK.ToString(), 0);
                }



            //se mappa non semplificata viene semplificata
            MapsData mpData = Dispaccio.Instance.ViewModelOneInstance.GetMapsDataByType(0);
            DataTable temp_D = mpData.DataXGrid.ToTable();
            // semplifica la mappa solo se serve semplificarla
            if (Dispaccio.Instance.ViewModelOneInstance.SIMPMAPMASK_EX.ValueBool || temp_D.Rows.Count > 20)
                {
                // Simplification runs when SIMPMAPMASK_EX is set or the grid has more than 20
                // rows; the flag is cleared before switching.
                Dispaccio.Instance.ViewModelOneInstance.SIMPMAPMASK_EX.ValueBool = false;
                mpData.SwitchMapFullShort(1);
                }

            // Re-reads the grid after any simplification so the pivots follow its current rows.
            temp_D = mpData.DataXGrid.ToTable();
            // Holds 32 slots, all set to 255 to mark them unused. The grid must have at most 31
            // rows, or the writes below index past the array.
            int[] pivlist = new int[32];
            for (int e = 0; e < 32; e++)
                pivlist[e] = 255;

            // Slot 0 is fixed at 0, so row 0's axis value is not used as a pivot.
            pivlist[0] = 0;
            for (int e = 1; e < temp_D.Rows.Count; e++)
                {
                // Each further row's axis value divided by 0.128 becomes a pivot; for example,
                // 2.56 gives 20.
                pivlist[e] = Common.SELTEFENConvert.ToInt32(Common.SELTEFENConvert.ToDecimal(temp_D.Rows[e][0]) / 0.128m);
                }

            // The slot after the last row pivot gets 195, which CalcLinePivotFromMap pairs with
            // column 196.
            pivlist[temp_D.Rows.Count] = 195;


            Map D_Dati = Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == 7);
            // Writes averaged map rows into the type 7 line's pivot cells. A type 7 map must
            // exist, since D_Dati.dataToUse is read next.
            D_Dati = CalcLinePivotFromMap(D_Dati, pivlist, temp_D, Dispaccio.Instance.ViewModelOneInstance.TIPO_CARB_MASK.ValueBool);
            Dispaccio.Instance.ViewModelOneInstance.PivotList.SetAllPivot(pivlist, D_Dati.dataToUse);

            Map tempMap = Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == 10);
            int carbCodAsisX = Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == 0).CodCommandReadAxisX;

            // When the two maps read the X axis with different commands, the type 10 axes are
            // rebuilt from the grid. Otherwise type 0's axis dictionaries are copied.
            if (tempMap.CodCommandReadAxisX != carbCodAsisX)
                {
                // Key 0 of the Y axis is set to 0. Grid row e goes to the key at enumeration
                // position e+1, scaled by 1000, so 2.56 becomes 2560. Positions come from the
                // dictionary's enumeration order.
                tempMap.yAxisMapped[0] = 0;
                for (int e = 0; e < temp_D.Rows.Count; e++)
                    {
                    tempMap.yAxisMapped[tempMap.yAxisMapped.ElementAt(e + 1).Key] = Common.SELTEFENConvert.ToInt32(Common.SELTEFENConvert.ToDecimal(temp_D.Rows[e][0]) * 1000);
                    }

                // X axis keys from position 1 onward take the grid's column headers parsed as
                // integers.
                tempMap.xAxisMapped[0] = 0;
                for (int e = 1; e < temp_D.Columns.Count; e++)
                    {
                    tempMap.xAxisMapped[tempMap.xAxisMapped.ElementAt(e).Key] = Common.SELTEFENConvert.ToInt32(temp_D.Columns[e].ColumnName);
                    }
                Dispaccio.Instance.ViewModelOneInstance.LineMapCarburation.WriteAxis();
                }
            else
                {
                // New dictionaries are built, so later edits to one map's axes do not change the
                // other's.
                tempMap.xAxisConversion = new Dictionary<int, int>(Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == 0).xAxisConversion);
                tempMap.xAxisMapped = new Dictionary<int, int>(Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == 0).xAxisMapped);
                tempMap.yAxisConversion = new Dictionary<int, int>(Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == 0).yAxisConversion);
                tempMap.yAxisMapped = new Dictionary<int, int>(Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == 0).yAxisMapped);
                }


            Dispaccio.Instance.ViewModelOneInstance.LineMapCarburation.EraseMap();

            // These three are assigned directly instead of being queued in Plist.
            Dispaccio.Instance.ViewModelOneInstance.TMPVACSTABILITY.Value = 1000;
            Dispaccio.Instance.ViewModelOneInstance.MAPVACMODE.Value = false;
            Dispaccio.Instance.ViewModelOneInstance.ABILVACCAMPBENZ.Value = false;

            Dispaccio.Instance.Plist.Add(ParametersNameList.OFFSET_MAP.ToString(), 0);
            Dispaccio.Instance.Plist.Add(ParametersNameList.MAT_RETTA_MASK.ToString(), true);
            // Applies everything queued above in one call.
            Dispaccio.Instance.Plist.Execute(false, true);

            Dispaccio.Instance.ViewModelOneInstance.LineCampBenz.EraseMap();
            Dispaccio.Instance.ViewModelOneInstance.LineCampGas.EraseMap();
            }

        public void LineToMap()
            {
            if (Dispaccio.Instance.ViewModelOneInstance.STATO_COM.ValueDouble != 0 || Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.ValueDouble != 0)
                {
                if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.Online)
                    {
                    SwitchAlim(0);
                    bool timeOutOk = true;
                    // Blocks the calling thread, polling every 50 ms, until STATO_COM and
                    // STATO_ALIM both read 0. The loop has no other exit, so those values must
                    // change elsewhere while it sleeps.
                    while (timeOutOk)
                        {
                        if (Dispaccio.Instance.ViewModelOneInstance.STATO_COM.ValueDouble == 0 && Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.ValueDouble == 0)
                            {
                            timeOutOk = false;
                            }
                        else
                            {
                            System.Threading.Thread.Sleep(50);
                            }
                        }
                    }
                else
                    {
                    SwitchAlimOffLine();
                    }
                }

            // Queued here and applied by the Execute call near the end of the method.
            Dispaccio.Instance.Plist.Add(ParametersNameList.MAPVACMODE.ToString(), false);
            Dispaccio.Instance.Plist.Add(ParametersNameList.ABILVACCAMPBENZ.ToString(), false);
            Dispaccio.Instance.Plist.Add(ParametersNameList.OFFSET_MAP.ToString(), 0);
            Dispaccio.Instance.ViewModelOneInstance.LineCampBenz.EraseMap();
            Dispaccio.Instance.ViewModelOneInstance.LineCampGas.EraseMap();

            Map mapCarb = Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == 0);

            // Uses the same simplification rule as MapToLine.
            if (Dispaccio.Instance.ViewModelOneInstance.SIMPMAPMASK_EX.ValueBool || Dispaccio.Instance.ViewModelOneInstance.Carburation.DataXGrid.ToTable().Rows.Count > 20)
                {
                Dispaccio.Instance.ViewModelOneInstance.SIMPMAPMASK_EX.ValueBool = false;
                Dispaccio.Instance.ViewModelOneInstance.Carburation.SwitchMapFullShort(1);
                }

            //riempie mappa
            DataTable row_mapCarb = Dispaccio.Instance.ViewModelOneInstance.LineMapCarburation.DataXGrid.ToTable();
            // fromAxis stays true when type 0 takes the type 10 axes as they are. False means the
            // axis is rebuilt here and must be sent with WriteAxis at the end.
            bool fromAxis = true;
            int graphCarb = Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == 10).CodCommandReadAxisX;
            if (mapCarb.CodCommandReadAxisX != graphCarb)
                {
                fromAxis = false;

                int j = 1;
                // Visible rows of the type 0 Y axis take the graph table's rows in order, starting
                // at row 1. Each value is scaled by 1000, snapped to a multiple of 128 and capped
                // at YAxisMaxConversionValue; for example, 2.56 gives 2560/128 = 20, then 2560.
                for (int i = 0; i < mapCarb.yAxisMapped.Count; i++)
                    {
                    if (mapCarb.RowVisible(i))
                        {
                        mapCarb.yAxisMapped[i] = Common.SELTEFENConvert.ToInt32(Common.SELTEFENConvert.ToDecimal(row_mapCarb.Rows[j][0]) * 1000 / 128) * 128;
                        if (mapCarb.yAxisMapped[i] > Dispaccio.Instance.ViewModelOneInstance.Carburation.YAxisMaxConversionValue)
                            mapCarb.yAxisMapped[i] = Dispaccio.Instance.ViewModelOneInstance.Carburation.YAxisMaxConversionValue;

                        j++;
                        }
                    }

                // Walking from the top row down, prec holds the last visible row and off the
                // lowest hidden row of the current run. When a visible row appears below that run,
                // the hidden row gets the midpoint of its visible neighbours, snapped to 128.
                // Example: 2560 above and 1280 below give 1280/2 + 1280 = 1920, which is 15*128.
                int prec = 0, off = 0;

                //ricalcola le righe che la grafica non vede
                for (int i = mapCarb.yAxisMapped.Count - 1; i >= 0; i--)
                    {
                    if (mapCarb.RowVisible(i))
                        {
                        if (off > i)
                            {
                            // A prec of 0 means no visible row above has been recorded, and the
                            // gap is left unchanged.
                            if (prec > 0)
                                {
                                decimal temp = (decimal)((mapCarb.yAxisMapped[prec] - mapCarb.yAxisMapped[i]) / 2 + (mapCarb.yAxisMapped[i]));
                                temp = Math.Round((temp / (decimal)128), 0) * (decimal)128;
                                mapCarb.yAxisMapped[off] = (int)temp;
                                off = 0;
                                prec = i;
                                }
                            }
                        else
                            {
                            prec = i;
                            }
                        }
                    else
                        {
                        off = i;
                        }
                    }
                // Row 1 is forced to row 0's value after the gaps are filled.
                mapCarb.yAxisMapped[1] = mapCarb.yAxisMapped[0];


                // Recomputes the conversion tables from the new axis, then sends the axis for the
                // map's CodMap.
                mapCarb.RecalcAxisConversion();
                Dispaccio.Instance.MotoreComunicazione.WriteAxisLocking(mapCarb.CodMap, false);
                }
            else
                {

                //copia l'asse dalla mappa grafica
                mapCarb.xAxisConversion = new Dictionary<int, int>(Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == 10).xAxisConversion);
                mapCarb.xAxisMapped = new Dictionary<int, int>(Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == 10).xAxisMapped);
                mapCarb.yAxisConversion = new Dictionary<int, int>(Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == 10).yAxisConversion);
                mapCarb.yAxisMapped = new Dictionary<int, int>(Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == 10).yAxisMapped);
                }

            // Loads the kit defaults into the type 0 map; the loop below then overwrites every
            // data cell from the line.
            LoadMapFromDefault(Dispaccio.Instance.ViewModelOneInstance.FirmManager.KitCodKit, mapCarb, null);

            // An empty display table falls back to a copy of the ECU data.
            if (mapCarb.dataToShow.Rows.Count == 0)
                mapCarb.dataToShow = mapCarb.dataOriginalFromEcu.Copy();

            bool isReduced = false;
            // A display table shorter than yAxisLength is switched with SwitchMapFullShort(0) here
            // and again after the fill; isReduced records this.
            if (mapCarb.dataToShow.Rows.Count < mapCarb.yAxisLength)
                {
                Dispaccio.Instance.ViewModelOneInstance.Carburation.SwitchMapFullShort(0);
                isReduced = true;
                }

            //estrapola la mappa dalla line
            DataTable temp_L = Dispaccio.Instance.ViewModelOneInstance.Line.DataXGrid.ToTable();
            decimal k = Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == 7).KConv;
            for (int j = 0; j < mapCarb.dataToUse.Rows.Count; j++)
                {
                // The row's axis value selects a line column. Results above 500 are treated as
                // thousandths and divided by 1000, so both 2.56 and 2560 give 20.
                int pos = Common.SELTEFENConvert.ToInt32(Common.SELTEFENConvert.ToDecimal(mapCarb.dataToUse.Rows[j][0]) / 0.128m);
                if (pos > 500)
                    pos /= 1000;
                // Every data column in a row gets the same value: line column pos+1 times the type
                // 7 KConv, the inverse of the division in CalcLinePivotFromMap.
                for (int i = 1; i < mapCarb.dataToUse.Columns.Count; i++)
                    {
                    mapCarb.dataToUse.Rows[j][i] = Common.SELTEFENConvert.ToInt32(Common.SELTEFENConvert.ToDecimal((temp_L.Rows[0][pos + 1])) * k);
                    }
                }

            // temp_std keeps the uncorrected map for the axis lookups below, and the same data
            // becomes dataOriginalFromEcu.
            DataTable temp_std = mapCarb.dataToUse.Copy();
            mapCarb.dataOriginalFromEcu = mapCarb.dataToUse.Copy();

            if (isReduced)
                Dispaccio.Instance.ViewModelOneInstance.Carburation.SwitchMapFullShort(0);

            //aggiungere le righe
            bool isNotEmpty = false;
            // Applies each nonzero percent cell of the graph table to one cell of the map.
            for (int j = 0; j < row_mapCarb.Rows.Count; j++)
                {
                for (int k1 = 1; k1 < row_mapCarb.Columns.Count; k1++)
                    {
                    int myPerc = Common.SELTEFENConvert.ToInt32(row_mapCarb.Rows[j][k1]);
                    if (myPerc != 0)
                        {
                        isNotEmpty = true;
                        decimal rpm = Common.SELTEFENConvert.ToDecimal(row_mapCarb.Rows[j][0]);
                        decimal yp = Common.SELTEFENConvert.ToDecimal(row_mapCarb.Columns[k1].ColumnName);
                        int rigaMod_tb_std = 0, colMod_tb_std = 1;
                        // Picks the last map row whose axis value, rounded to 0.5, is not above
                        // rpm. It also picks the last column whose header, rounded to 250, is not
                        // above yp. If none qualifies, the defaults are row 0 and column 1.
                        for (int _std = 0; _std < temp_std.Rows.Count; _std++)
                            if (Math.Round(Common.SELTEFENConvert.ToDecimal(temp_std.Rows[_std][0]) / 0.5m) * 0.5m <= rpm)
                                rigaMod_tb_std = _std;
                        for (int _std = 1; _std < temp_std.Columns.Count; _std++)
                            if (Math.Round(Common.SELTEFENConvert.ToDecimal(temp_std.Columns[_std].ColumnName) / 250) * 250 <= yp)
                                colMod_tb_std = _std;

                        // Hidden targets move down to the nearest visible column or row; if none
                        // is found, the correction is dropped.
                        while (colMod_tb_std > 0 && !mapCarb.ColVisible(colMod_tb_std))
                            colMod_tb_std--;

                        while (rigaMod_tb_std > -1 && !mapCarb.RowVisible(rigaMod_tb_std))
                            rigaMod_tb_std--;

                        if (rigaMod_tb_std > -1 && colMod_tb_std > 0)
                            {
                            // Adds the percent to the current cell, so 1000 with 5 becomes 1050.
                            // Several graph cells landing on one target compound.
                            mapCarb.dataToUse.Rows[rigaMod_tb_std][colMod_tb_std] = Common.SELTEFENConvert.ToInt32(Common.SELTEFENConvert.ToDecimal(mapCarb.dataToUse.Rows[rigaMod_tb_std][colMod_tb_std]) + ((Common.SELTEFENConvert.ToDecimal(mapCarb.dataToUse.Rows[rigaMod_tb_std][colMod_tb_std]) * myPerc) / 100m));
                            }
                        }
                    }
                }

            // RecalcMap runs only when at least one correction was applied.
            if (isNotEmpty)
                {
                mapCarb.RecalcMap();
                }

            //scrive la mappa
            Dispaccio.Instance.ViewModelOneInstance.Carburation.WriteMap(true);

            // The axis is sent only when it was rebuilt above rather than copied from type 10.
            if (!fromAxis)
                {
                Dispaccio.Instance.ViewModelOneInstance.Carburation.WriteAxis();
                }

            // Queued and applied together with the parameters queued at the start of the method.
            Dispaccio.Instance.Plist.Add(ParametersNameList.MAT_RETTA_MASK.ToString(), false);
            Dispaccio.Instance.Plist.Execute(false, true);

            Dispaccio.Instance.ViewModelOneInstance.AdaptMapIsto.EraseMap();
            }

        /// <summary>
        /// Turns supply off and waits as LineToMap does, then restores line-side data from
        /// LineToMapSavingFile. LoadDefaultFromKIT runs whether or not the file read completed.
        /// </summary>
        public void ResoreSavedLine()
            {
            if (Dispaccio.Instance.ViewModelOneInstance.STATO_COM.ValueDouble != 0 || Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.ValueDouble != 0)
                {
                if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.Online)
                    {
                    SwitchAlim(0);
                    bool timeOutOk = true;
                    while (timeOutOk)
                        {
                        if (Dispaccio.Instance.ViewModelOneInstance.STATO_COM.ValueDouble == 0 && Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.ValueDouble == 0)
                            {
                            timeOutOk = false;
                            }
                        else
                            {
                            System.Threading.Thread.Sleep(50);
                            }
                        }
                    }
                else
                    {
                    SwitchAlimOffLine();
                    }
                }

            if (ReadConfigurationFromFile(Dispaccio.Instance.Folders.LineToMapSavingFile) == EnumReadDataFile.Completed)
                {
                // Writes the pivot map, the line, the graph axis and then its map, and finally the
                // parameter values loaded from the file.
                Dispaccio.Instance.ViewModelOneInstance.PivotMap.WriteMap(true);
                Dispaccio.Instance.ViewModelOneInstance.Line.WriteMap(true);
                Dispaccio.Instance.ViewModelOneInstance.LineMapCarburation.WriteAxis();
                Dispaccio.Instance.ViewModelOneInstance.LineMapCarburation.WriteMap(true);
                Dispaccio.Instance.ViewModelOneInstance.TMPVACSTABILITY.Value = Dispaccio.Instance.GetMessageParameter(ParametersNameList.TMPVACSTABILITY.ToString()).ValoreFromLoadedFile;
                Dispaccio.Instance.ViewModelOneInstance.MAPVACMODE.Value = Dispaccio.Instance.GetMessageParameter(ParametersNameList.MAPVACMODE.ToString()).ValoreFromLoadedFile;
                Dispaccio.Instance.ViewModelOneInstance.ABILVACCAMPBENZ.Value = Dispaccio.Instance.GetMessageParameter(ParametersNameList.ABILVACCAMPBENZ.ToString()).ValoreFromLoadedFile;
                Dispaccio.Instance.ViewModelOneInstance.OFFSET_MAP.Value = Dispaccio.Instance.GetMessageParameter(ParametersNameList.OFFSET_MAP.ToString()).ValoreFromLoadedFile;
                Dispaccio.Instance.ViewModelOneInstance.MAT_RETTA_MASK.Value = Dispaccio.Instance.GetMessageParameter(ParametersNameList.MAT_RETTA_MASK.ToString()).ValoreFromLoadedFile;
                Dispaccio.Instance.ViewModelOneInstance.LineCampBenz.WriteMap(true);
                Dispaccio.Instance.ViewModelOneInstance.LineCampGas.WriteMap(true);
                }

            LoadDefaultFromKIT(Dispaccio.Instance.ViewModelOneInstance.FirmManager.KitCodKit, true);
            }

        /// <summary>
        /// Turns supply off and waits as LineToMap does. Then restores the Carburation axis and map
        /// and AdaptMapIsto from MapToLineSavingFile, and erases both LineCamp maps. Kit defaults
        /// reload regardless of the file result.
        /// </summary>
        public void ResoreSavedMap()
            {
            if (Dispaccio.Instance.ViewModelOneInstance.STATO_COM.ValueDouble != 0 || Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.ValueDouble != 0)
                {
                if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.Online)
                    {
                    SwitchAlim(0);
                    bool timeOutOk = true;
                    while (timeOutOk)
                        {
                        if (Dispaccio.Instance.ViewModelOneInstance.STATO_COM.ValueDouble == 0 && Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.ValueDouble == 0)
                            {
                            timeOutOk = false;
                            }
                        else
                            {
                            System.Threading.Thread.Sleep(50);
                            }
                        }
                    }
                else
                    {
                    SwitchAlimOffLine();
                    }
                }

            if (ReadConfigurationFromFile(Dispaccio.Instance.Folders.MapToLineSavingFile) == EnumReadDataFile.Completed)
                {
                Dispaccio.Instance.ViewModelOneInstance.TMPVACSTABILITY.Value = Dispaccio.Instance.GetMessageParameter(ParametersNameList.TMPVACSTABILITY.ToString()).ValoreFromLoadedFile;
                Dispaccio.Instance.ViewModelOneInstance.MAPVACMODE.Value = Dispaccio.Instance.GetMessageParameter(ParametersNameList.MAPVACMODE.ToString()).ValoreFromLoadedFile;
                Dispaccio.Instance.ViewModelOneInstance.ABILVACCAMPBENZ.Value = Dispaccio.Instance.GetMessageParameter(ParametersNameList.ABILVACCAMPBENZ.ToString()).ValoreFromLoadedFile;
                Dispaccio.Instance.ViewModelOneInstance.OFFSET_MAP.Value = Dispaccio.Instance.GetMessageParameter(ParametersNameList.OFFSET_MAP.ToString()).ValoreFromLoadedFile;
                Dispaccio.Instance.ViewModelOneInstance.MAT_RETTA_MASK.Value = Dispaccio.Instance.GetMessageParameter(ParametersNameList.MAT_RETTA_MASK.ToString()).ValoreFromLoadedFile;

                // The axis is written before the map.
                Dispaccio.Instance.ViewModelOneInstance.Carburation.WriteAxis();
                Dispaccio.Instance.ViewModelOneInstance.Carburation.WriteMap(true);
                Dispaccio.Instance.ViewModelOneInstance.LineCampBenz.EraseMap();
                Dispaccio.Instance.ViewModelOneInstance.LineCampGas.EraseMap();

                Dispaccio.Instance.ViewModelOneInstance.AdaptMapIsto.WriteMap(true);
                }

            LoadDefaultFromKIT(Dispaccio.Instance.ViewModelOneInstance.FirmManager.KitCodKit, true);
            }

        /// <summary>
        /// Clears rett and writes averaged map rows into its pivot columns; a null rett is returned
        /// unchanged.
        /// </summary>
        public Map CalcLinePivotFromMap(Map rett, int[] pivi, DataTable d, bool metano)
            {
            if (rett != null)
                {
                int err = 0;
                rett.SetAllCells(0);

                // A display table with at most one column is replaced by a copy of dataToUse.
                if (rett.dataToShow.Columns.Count <= 1)
                    rett.dataToShow = rett.dataToUse.Copy();

                if (err == 0)
                    {
                    // Uses rows 1 to 11 of d, so d needs at least 12 rows and count+1 columns.
                    int istart = 1, iend = 11, k;
                    decimal temp = new decimal();
                    int count = 10;
                    // When metano is set, only the first 5 data columns are averaged instead of
                    // 10.
                    if (metano)
                        {
                        count = 5;
                        }
                    for (int i = istart; i <= iend; i++)
                        {
                        temp = 0;
                        for (k = 0; k < count; k++)
                            {
                            temp += Common.SELTEFENConvert.ToDecimal(d.Rows[i][k + 1]);
                            }
                        temp = temp / count;
                        // Divides the average by KConv. Example: columns summing to 5000 over 10
                        // give 500, and a KConv of 2 gives 250.
                        temp = Math.Round(temp / rett.KConv, 2);
                        // Row 1's value also fills column 1, the column of pivot 0.
                        if (i == 1)
                            rett.SetValue(0, 1, temp, EnumMapChangeMode.Assoluto);
                        // pivi[i]+1 is the column of pivot i, matching LineFullFromPivot's layout.
                        rett.SetValue(0, pivi[i] + 1, temp, EnumMapChangeMode.Assoluto);
                        }
                    // After the loop, temp holds row 11's value, which goes into column 196, the
                    // column of the closing pivot 195.
                    rett.SetValue(0, 196, temp, EnumMapChangeMode.Assoluto);
                    }
                }
            return rett;
            }
        }
    }
