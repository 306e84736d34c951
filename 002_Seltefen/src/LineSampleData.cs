/*
 * Turns the sample table from LineTableData into chart curves and a correction for the line map.
 * The worker started by RecalcAll reads BeM and GaM per row as points (x = sample·0.128, y =
 * row·0.043) and smooths each set with BezierCurve into a trimmed curve. It then gets a 196-entry
 * correction array cArr from Shared.CalcLineCorrectionMod and builds corrected points on the line
 * snapshot from it. DataCampCorrCalc2 waits for that worker, fits a Bezier curve through the
 * corrected points plus the pivots outside their range, and writes it over a copy of
 * ChartLine.DataSource. NewPivot reads that result to choose new pivot positions.
 */
using System;
using System.Linq;
using System.Data;
using System.Collections.ObjectModel;

using Seltefen.Common;
using Seltefen.Models;
using Seltefen.Priv;
using Curves;


namespace Seltefen
{
    public class LineSampleData : BaseNotify, IObserver
    {
        public LineSampleData()
        {
            Dispaccio.Instance.ViewModelOneInstance.LineCampGas.Subscribe(this);
            Dispaccio.Instance.ViewModelOneInstance.LineCampBenz.Subscribe(this);            
            Dispaccio.Instance.ViewModelOneInstance.CHARTLINE_SHOWCORRPOINTS.Subscribe(this);
        }

        /// <summary>
        /// When true, ForceUPropertyChangedEvent does nothing.
        /// </summary>
        public bool SkipRecal { get; set; }

        /// <summary>
        /// Shared by RecalcAll, which starts it, and DataCampCorrCalc2, which joins it.
        /// </summary>
        private System.Threading.Thread ttBinding;

        /// <summary>
        /// Per-index correction returned by CalcLineCorrectionMod, one entry per line index 0..195.
        /// A nonzero entry marks an index that received a corrected point in CampCorrCalc, in the
        /// same order.
        /// </summary>
        private int[] cArr = new int[196];

        /// <summary>
        /// Raw sample points per fuel, with their smoothed curves below. The worker clears and
        /// refills these same instances.
        /// </summary>
        private ObservableCollection<ValueChartLine> CampBenz = new ObservableCollection<ValueChartLine>();
        private ObservableCollection<ValueChartLine> CampGas = new ObservableCollection<ValueChartLine>();

        private ObservableCollection<ValueChartLine> CampBenzCalc = new ObservableCollection<ValueChartLine>();
        private ObservableCollection<ValueChartLine> CampGasCalc = new ObservableCollection<ValueChartLine>();

        /// <summary>
        /// Corrected line values, one per nonzero cArr entry, with x = index·0.128.
        /// </summary>
        private ObservableCollection<ValueChartLine> CampCorrCalc = new ObservableCollection<ValueChartLine>();

        public ObservableCollection<ValueChartLine> DataCampBenz
        {
            get { return CampBenz; }
            // These setters ignore the value; assigning null only raises a change notification.
            set
            {
                OnPropertyChanged("CampBenz");
            }
        }

        public ObservableCollection<ValueChartLine> DataCampGas
        {
            get { return CampGas; }
            set
            {
                OnPropertyChanged("CampGas");
            }
        }

        public ObservableCollection<ValueChartLine> DataCampBenzCalc
        {
            get { return CampBenzCalc; }
            set
            {
                OnPropertyChanged("CampBenzCalc");
            }
        }

        public ObservableCollection<ValueChartLine> DataCampGasCalc
        {
            get { return CampGasCalc; }
            set
            {
                OnPropertyChanged("CampGasCalc");
            }
        }

        public ObservableCollection<ValueChartLine> DataCampCorrCalc
        {
            get { return CampCorrCalc; }
            set
            {
                OnPropertyChanged("CampCorrCalc");
            }
        }

        /// <summary>
        /// Computed on every read, blocking the caller until the worker finishes.
        /// </summary>
        public DataTable DataCampCorrCalc2
        {
            get 
            {
                // Row 0 of the Line grid holds the current line, and column k+1 is index k.
                // DataXGrid is not checked for null here.
                DataTable dt = Dispaccio.Instance.ViewModelOneInstance.Line.DataXGrid.ToTable();
                // bottom and top track the lowest and highest corrected index. With no corrections
                // they stay 195 and 0, so every listed pivot falls outside the range.
                double bottom = 195;
                double top = 0;
                int Count = 0;
                // RecalcAll starts a worker and returns at once, so the worker is joined before
                // cArr is read. It is checked at most twice, 100 ms apart, for the full 196 entries.
                RecalcAll();
                ttBinding?.Join();
                int[] cArr = this.cArr;
                if (cArr.Length != 196)
                {
                    System.Threading.Thread.Sleep(100);
                    cArr = this.cArr;
                }
                if (cArr.Length != 196)
                {
                    System.Threading.Thread.Sleep(100);
                    cArr = this.cArr;
                }

                ObservableCollection<ValueChartLine> correction = new();
                // Pairs the Count-th CampCorrCalc point with the Count-th nonzero cArr entry,
                // relying on the worker adding points in the same order. X is index·128, a
                // thousand times the chart time, so index 10 gives 1280. Y is stored minus one.
                for (int i = 0; i < 196; i++)
                {
                    if (SELTEFENConvert.ToInt32(cArr[i]) != 0)
                    {
                        decimal current = SELTEFENConvert.ToDecimal(CampCorrCalc.ElementAt(Count).Y) - decimal.One;
                        correction.Add(new ValueChartLine(i * 128, (double)current));
                        if (i < bottom) bottom = i;
                        if (i > top) top = i;
                        Count++;
                    }
                }

                // sub is the gap between the mean of the last four corrected points and the
                // original line at their mean index. Example: X values 1280, 1408, 1536 and 1664
                // average 1472, and floor(1472/128) = 11, so the line value at index 11 is
                // compared. With three points or fewer, sub stays 0.
                decimal sub = 0;
                if (correction.Count > 3)
                {
                    decimal midx = 0;
                    decimal midy = 0;
                    for (int i = correction.Count - 4; i < correction.Count; i++)
                    {
                        midx = midx + SELTEFENConvert.ToDecimal(correction.ElementAt(i).X);
                        midy = midy + SELTEFENConvert.ToDecimal(correction.ElementAt(i).Y);
                    }
                    midx = midx / 4;
                    midy = midy / 4;
                    int intmid = (int)Math.Floor(midx / 128);
                    sub = midy - (SELTEFENConvert.ToDecimal(dt.Rows[0][intmid + 1]) - decimal.One);
                }

                // Pivots inside [bottom, top] are left out, since the corrected points stand for
                // them. Pivots below take the original line value. Pivots above are also shifted
                // by sub, so the curve keeps the corrected level past the last correction.
                int[] pivots = Dispaccio.Instance.ViewModelOneInstance.PivotList.Pivot;
                for (int i = 0; i < 32; i++)
                {
                    if (pivots[i] != 255)
                    {
                        if (pivots[i] < bottom)
                            correction.Add(new ValueChartLine(pivots[i] * 128, SELTEFENConvert.ToDouble(dt.Rows[0][pivots[i] + 1]) - 1));
                        else if (pivots[i] > top)
                            correction.Add(new ValueChartLine(pivots[i] * 128, SELTEFENConvert.ToDouble(dt.Rows[0][pivots[i] + 1]) - 1 + (double)sub));
                    }
                }

                // Bezier control points must be in x order, and the pivots were appended after the
                // corrections.
                correction = new ObservableCollection<ValueChartLine>(correction.OrderBy(x => x.X));

                Count = 0;
                double[] ArrPoints = new double[correction.Count * 2];
                for (int i = 0; i < correction.Count; i++)
                {
                    Count++;
                    ArrPoints[(Count - 1) * 2] = SELTEFENConvert.ToDouble(correction.ElementAt(i).X);
                    ArrPoints[((Count - 1) * 2) + 1] = SELTEFENConvert.ToDouble(correction.ElementAt(i).Y);
                }
                // Bezier2D writes 100 interleaved x,y pairs into the 200-element buffer, and these
                // replace the control points.
                var tempPointsOut = new double[200];
                BezierCurve.Bezier2D(ArrPoints, 100, tempPointsOut);

                correction.Clear();
                for (int i = 0; i < 200; i += 2)
                {
                    correction.Add(new ValueChartLine(tempPointsOut[i], tempPointsOut[i + 1]));
                }

                // Each row of the copy whose TIME is at or below a curve point's X/1000, rounded
                // to two decimals, gets that point's Y plus one. Points are visited last to first,
                // so the lowest-indexed covering point writes last. Rows beyond the largest X keep
                // their original value. Example: a row at 1.28 with curve points at 1300 and 1400
                // ends with the value from 1300.
                DataTable copiedDt = Dispaccio.Instance.ViewModelOneInstance.ChartLine.DataSource.Copy();
                for (int j = correction.Count - 1; j >= 0; j--)
                {
                    for (int i = 0; i < copiedDt.Rows.Count; i++)
                    {
                        if (SELTEFENConvert.ToDecimal(copiedDt.Rows[i][0]) <= Math.Round(SELTEFENConvert.ToDecimal(correction.ElementAt(j).X) / 1000, 2))
                            copiedDt.Rows[i][1] = SELTEFENConvert.ToDecimal(correction.ElementAt(j).Y) + decimal.One;
                    }
                }

                // The gas samples and gas curve are emptied and announced; the next worker run
                // refills them.
                CampGas.Clear();
                DataCampGas = null;

                CampGasCalc.Clear();
                DataCampGasCalc = null;

                return copiedDt;
            }
        }

        /// <summary>
        /// Builds a fresh correction through DataCampCorrCalc2 on each read, so it also blocks on
        /// the worker. Returns 32 pivot indices, with 255 in unused slots. The correction table
        /// needs at least 196 rows.
        /// </summary>
        public int[] NewPivot
        {
            get 
            {
                int[] pivots = new int[32];
                int pivots_count = 0;
                int diff_pre = 0;
                DataTable dt = DataCampCorrCalc2.Copy();
                int[] diff = new int[196];
                // diff[i] is the step from row i to row i+1 after conversion to int; diff[195]
                // stays 0.
                for (int i = 0; i < 195; i++)
                {
                    diff[i] = SELTEFENConvert.ToInt32(dt.Rows[i + 1][1]) - SELTEFENConvert.ToInt32(dt.Rows[i][1]);
                }
                for (int i = 0; i < pivots.Length; i++)
                {
                    pivots[i] = 255;
                }
                // Index 0 is always the first pivot.
                pivots[0] = 0;

                diff_pre = diff[0];
                int blank = 0;
                // A pivot goes where the step changes by more than 1 from the previous step,
                // differs from the step at the last pivot, and is positive. One is also forced
                // after 14 checks without a pivot. Example: steps 2, 2, 5 put a pivot at index 2.
                // The extra i++ skips the index after each pivot, and the loop stops once slot 31
                // is filled.
                for (int i = 1; i < 196; i++)
                {
                    if (((Math.Abs(diff[i] - diff[i - 1]) > 1) && diff[i] != diff_pre && diff[i] > 0) || blank > 13)
                    {
                        pivots_count++;
                        pivots[pivots_count] = i;
                        diff_pre = diff[i];
                        i++;
                        blank = 0;
                        if (pivots_count >= 31) break;
                    }
                    else
                        blank++;
                }

                if (pivots_count > 31)
                    pivots_count = 31;
                // The slot of the last pivot found takes 195, the table's final index.
                pivots[pivots_count] = 195;

                return pivots;
            }
        }

        /// <summary>
        /// Same guards and single-worker rule as ChartLine.RecalcAll: while a worker is alive,
        /// further calls return without starting another.
        /// </summary>
        public void RecalcAll()
        {
            if (!Dispaccio.Instance.ViewModelOneInstance.MAT_RETTA_MASK.ValueBool)
                return;
            if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsUpdatingAllParameters)
                return;
            if (ttBinding?.IsAlive != true)
            {
                ttBinding = new(() =>
                {
                    RecalcAllThread();
                }
                );
                ttBinding.SetApartmentState(System.Threading.ApartmentState.STA);
                ttBinding.IsBackground = true;
                ttBinding.Priority = System.Threading.ThreadPriority.Lowest;
                ttBinding.Start();
            }
        }

        /// <summary>
        /// Worker body: it edits the bound collections in place on this thread and raises their
        /// notifications here.
        /// </summary>
        private void RecalcAllThread()
        {
            // 43 rows from LineTableData, where BeM and GaM hold averaged samples and 0 means
            // none.
            DataTable dt = Dispaccio.Instance.ViewModelOneInstance.LineTableData.DataSource.Copy();

            CampBenz.Clear();
            CampGas.Clear();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                if (SELTEFENConvert.ToInt32(dt.Rows[i]["BeM"]) != 0)
                {
                    // x scales the sample by 0.128 and y equals the row's MAP value, so row 10
                    // with BeM 50 gives (6.4, 0.43).
                    decimal x = (SELTEFENConvert.ToInt32(dt.Rows[i]["BeM"])) * (decimal)0.128;
                    decimal y = (i * (decimal)0.043);
                    CampBenz.Add(new ValueChartLine((double)x, (double)y));
                }
                if (SELTEFENConvert.ToInt32(dt.Rows[i]["GaM"]) != 0)
                {
                    decimal x = (SELTEFENConvert.ToInt32(dt.Rows[i]["GaM"])) * (decimal)0.128;
                    decimal y = (i * (decimal)0.043);
                    CampGas.Add(new ValueChartLine((double)x, (double)y));
                }
            }
            DataCampBenz = null;
            DataCampGas = null;

            CampBenzCalc.Clear();
            int Count = 0;
            double[] ArrPoints = new double[]{};
            // A curve is fitted only from more than 5 samples. Otherwise CampBenzCalc stays empty,
            // which later skips the correction.
            if (CampBenz.Count > 5)
            {
                for (int i = 0; i < CampBenz.Count; i++)
                {
                    // Only points whose x, converted with SELTEFENConvert.ToInt32, is positive
                    // become control points. The array grows by one x,y pair per point.
                    if (SELTEFENConvert.ToInt32(CampBenz.ElementAt(i).X) > 0)
                    {
                        Count = Count + 1;
                        Array.Resize(ref ArrPoints, Count * 2);
                        ArrPoints[(Count - 1) * 2] = SELTEFENConvert.ToDouble(CampBenz.ElementAt(i).X);
                        ArrPoints[((Count - 1) * 2) + 1] = SELTEFENConvert.ToDouble(CampBenz.ElementAt(i).Y);
                    }
                }

                var tempPointsOut = new double[200];
                BezierCurve.Bezier2D(ArrPoints, 100, tempPointsOut);
                
                for (int i = 0; i < 200; i += 2)
                {
                    CampBenzCalc.Add(new ValueChartLine(tempPointsOut[i], tempPointsOut[i + 1]));
                }

                // Trims the curve ends: min is a fourteenth of the point count, at least 2, and
                // min + 1 points go from each end. So 100 points give min 7 and leave 84.
                int min = CampBenzCalc.Count / 14;
                if (min < 2) min = 2;
                for (int i = 0; i <= min; i++)
                {
                    CampBenzCalc.RemoveAt(0);
                    CampBenzCalc.RemoveAt(CampBenzCalc.Count - 1);
                }
            }
            DataCampBenzCalc = null;

            CampGasCalc.Clear();
            Count = 0;
            ArrPoints = new double[] { };
            // Gas curve, fitted and trimmed like CampBenzCalc.
            if (CampGas.Count > 5)
            {
                for (int i = 0; i < CampGas.Count; i++)
                {
                    if (SELTEFENConvert.ToInt32(CampGas.ElementAt(i).X) > 0)
                    {
                        Count = Count + 1;
                        Array.Resize(ref ArrPoints, Count * 2);
                        ArrPoints[(Count - 1) * 2] = SELTEFENConvert.ToDouble(CampGas.ElementAt(i).X);
                        ArrPoints[((Count - 1) * 2) + 1] = SELTEFENConvert.ToDouble(CampGas.ElementAt(i).Y);
                    }
                }

                var tempPointsOut = new double[200];
                BezierCurve.Bezier2D(ArrPoints, 100, tempPointsOut);

                for (int i = 0; i < 200; i += 2)
                {
                    CampGasCalc.Add(new ValueChartLine(tempPointsOut[i], tempPointsOut[i + 1]));
                }

                int min = CampGasCalc.Count / 14;
                if (min < 2) min = 2;
                for (int i = 0; i <= min; i++)
                {
                    CampGasCalc.RemoveAt(0);
                    CampGasCalc.RemoveAt(CampGasCalc.Count - 1);
                }
            }
            DataCampGasCalc = null;

            CampCorrCalc.Clear();
            // KConv scales cArr entries into line units; it comes from the first map of type
            // ENUM_RETTA.
            decimal KConv = Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (int)MapType.ENUM_RETTA).KConv;
            if (Dispaccio.Instance.ViewModelOneInstance.Line.DataXGrid != null)
            {
                // A new snapshot is taken only while CHARTLINE_SHOWCORRPOINTS is false; otherwise
                // SnapShotData is used as it stands.
                if (!Dispaccio.Instance.ViewModelOneInstance.CHARTLINE_SHOWCORRPOINTS.ValueBool)
                    Dispaccio.Instance.ViewModelOneInstance.Line.CreateSnapshotData();
                DataTable dt1 = Dispaccio.Instance.ViewModelOneInstance.Line.SnapShotData.Copy();
                // Aliases of the smoothed curves, not copies.
                ObservableCollection<ValueChartLine> CampBenzCorr = CampBenzCalc;
                ObservableCollection<ValueChartLine> CampGasCorr = CampGasCalc;
                int Count2 = 0;

                Shared ashared = new Shared();

                // Both curves must be non-empty; otherwise cArr keeps its previous value and
                // CampCorrCalc stays empty.
                if (CampBenzCorr.Count > 0 && CampGasCorr.Count > 0)
                {
                    cArr = ashared.CalcLineCorrectionMod(CampBenzCorr, CampGasCorr);
                    for (int j = 0; j < cArr.Length; j++)
                    {
                        decimal x = 0.128M * j;
                        try
                        {
                            if (cArr[j] != 0)
                            {
                                // Corrected value = snapshot value at index j + cArr[j] / KConv,
                                // placed at x = j·0.128. An exception for one index drops only
                                // that point.
                                decimal y = SELTEFENConvert.ToDecimal(dt1.Rows[0][j + 1]) + SELTEFENConvert.ToDecimal(cArr[j]) / KConv;
                                CampCorrCalc.Add(new ValueChartLine((double)x, (double)y));
                                Count2++;
                            }
                        }
                        catch { }

                    }
                }
                // The option is enabled only when more than 3 corrected points were produced.
                Dispaccio.Instance.ViewModelOneInstance.CHARTLINE_SHOWCORRPOINTS.En = Count2 > 3;
            }
            DataCampCorrCalc = null;
        }

        /// <summary>
        /// SkipRecal suppresses both the recalculation and the notifications.
        /// </summary>
        public void ForceUPropertyChangedEvent()
        {
            if (!SkipRecal)
            {
                RecalcAll();
                OnPropertyChanged("DataSource");
                OnPropertyChanged("DataSourcePivot");
            }
        }
    }
}
