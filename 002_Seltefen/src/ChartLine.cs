/*
 * Builds the line-chart series from the first row of the Line grid, where column k+1 holds the
 * value at time 0.128·k. DataSource and DataSourcePivot build a DataTable on every read. RecalcAll
 * runs a background worker that fills DataLine (pivot points only) and DataLineFull (all points),
 * then raises their change notifications. ForceUPropertyChangedEvent and any property change of
 * the CHARTLINE_SHOWPIVOT parameter trigger recalculation. Recalculation is skipped while
 * MAT_RETTA_MASK is off or all parameters are being updated.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;

using Seltefen.Common;

namespace Seltefen
{
    public class ChartLine : INotifyPropertyChanged, IObserver
    {
        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(String propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Raised with null event arguments each time pivot points are built, both by the
        /// DataSourcePivot getter and by the worker.
        /// </summary>
        public event EventHandler OnChangeDataPivot;
        #endregion

        /// <summary>
        /// Worker started by RecalcAll, kept so that a new one starts only after the previous one
        /// has finished.
        /// </summary>
        private System.Threading.Thread ttBinding;

        /// <summary>
        /// Pivot-only points exposed as DataLine. The worker builds a new collection and swaps the
        /// reference rather than filling this one while it is shown.
        /// </summary>
        private ObservableCollection<ValueChartLine> Line = new ObservableCollection<ValueChartLine>();
        /// <summary>
        /// All points, exposed as DataLineFull and replaced in the same way.
        /// </summary>
        private ObservableCollection<ValueChartLine> LineFull = new ObservableCollection<ValueChartLine>();

        public bool RestoredLine;

        /// <summary>
        /// True until the first worker run, which then builds the full line even when
        /// CHARTLINE_SHOWPIVOT is false.
        /// </summary>
        private bool Load = false;

        public ChartLine()
        {
            Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.Line.Subscribe(this);
            Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.CHARTLINE_SHOWPIVOT.PropertyChanged += CHARTLINE_SHOWPIVOT_PropertyChanged;
            Load = true;
            ShowAllData = false;
        }

        /// <summary>
        /// Any property change reported by the option triggers a recalculation, not only a change
        /// of its value.
        /// </summary>
        private void CHARTLINE_SHOWPIVOT_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            RecalcAll();
        }

        public ObservableCollection<ValueChartLine> DataLine
        {
            get { return Line; }
            // The assigned value is ignored: setting DataLine, usually to null, only raises the
            // notification so bindings re-read Line.
            set
            {
                OnPropertyChanged("DataLine");
            }
        }

        public ObservableCollection<ValueChartLine> DataLineFull
        {
            get { return LineFull; }
            // As with DataLine, assigning only raises the notification.
            set
            {
                OnPropertyChanged("DataLineFull");
            }
        }

        /// <summary>
        /// Rebuilt on every read. The first grid column is skipped, so a row with 5 columns gives 4
        /// points at 0, 0.128, 0.256 and 0.384. If the grid is null or ToTable throws, the table
        /// comes back with its two columns and no rows.
        /// </summary>
        public DataTable DataSource
        {
            get
            {
                DataTable dt = new DataTable("Line");
                dt.Columns.Add("TIME", typeof(decimal));
                dt.Columns.Add("CORR", typeof(decimal));
                if (Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.Line.DataXGrid != null)
                {
                    DataTable dt2 = null;

                    try
                    {
                        dt2 = Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.Line.DataXGrid.ToTable();
                    }
                    catch { }

                    if (dt2 != null)
                    {
                        for (int i = 0; i < dt2.Columns.Count - 1; i++)
                        {
                            decimal x = (decimal)0.128 * i;
                            decimal y = SELTEFENConvert.ToDecimal(dt2.Rows[0][i + 1]);
                            dt.Rows.Add(x, y);
                        }
                    }
                }
                return dt;
            }
        }

        /// <summary>
        /// Same points as DataSource, filtered to the indices listed in the first 32 entries of
        /// PivotList.Pivot, where 255 marks an empty slot. Points come out in index order, and an
        /// index listed twice is added twice. Pivot must hold at least 32 entries, or Array.Copy
        /// throws.
        /// </summary>
        public DataTable DataSourcePivot
        {
            get
            {
                DataTable dt = new DataTable("Line");
                dt.Columns.Add("TIME", typeof(decimal));
                dt.Columns.Add("CORRPIVOT", typeof(decimal));
                if (Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.Line.DataXGrid != null)
                {
                    DataTable dt2 = null;
                    try
                    {
                        dt2 = Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.Line.DataXGrid.ToTable();
                    }
                    catch { }
    
                    if (dt2 != null)
                    {
                        int[] pivot = new int[32];
                        Array.Copy(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.PivotList.Pivot, pivot, 32);
                        for (int i = 0; i < dt2.Columns.Count - 1; i++)
                        {
                            decimal x = (decimal)0.128 * i;
                            for (int j = 0; j < 32; j++)
                            {
                                if (pivot[j] != 255 && pivot[j] == i)
                                {
                                    decimal y = SELTEFENConvert.ToDecimal(dt2.Rows[0][i + 1]);
                                    dt.Rows.Add(x, y);
                                }
                            }
                        }
                    }
                }
                // Raised on every read, even when no rows were added.
                OnChangeDataPivot?.Invoke(this, null);
                return dt;
            }
        }

        public string AxisY1Title
        {
            get { return Seltefen.Priv.Dispaccio.Instance.GetTranslation("txt_071"); }
        }

        public string AxisY2Title
        {
            get { return Seltefen.Priv.Dispaccio.Instance.GetTranslation("par_128") + " (" + Seltefen.Priv.Dispaccio.Instance.GetTranslation("txt_021") + ")"; }
        }

        public string AxisXTitle
        {
            get { return Seltefen.Priv.Dispaccio.Instance.GetTranslation("txt_225") + " (" + Seltefen.Priv.Dispaccio.Instance.GetTranslation("txt_027") + ")";}
        }

        public bool ShowAllData { get; set; }

        /// <summary>
        /// Always the opposite of ShowAllData, which the constructor sets to false.
        /// </summary>
        public bool ShowPivot
        {
            get { return !ShowAllData; }
        }

        /// <summary>
        /// Starts RecalcAllThread on a lowest-priority background STA thread and returns at once. A
        /// call made while the previous worker is still alive is dropped, not queued, so a change
        /// arriving during a run is picked up only by a later call.
        /// </summary>
        public void RecalcAll()
        {
            if (!Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.MAT_RETTA_MASK.ValueBool)
                return;
            if (Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsUpdatingAllParameters)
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
        /// Runs on the worker thread, so the notifications below are raised from that thread. When
        /// CHARTLINE_SHOWPIVOT is false, the pivot points are rebuilt into DataLine. When it is
        /// true, or on the first run, all points are rebuilt into DataLineFull.
        /// </summary>
        private void RecalcAllThread()
        {
            if (!Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.CHARTLINE_SHOWPIVOT.ValueBool)
            {
                ObservableCollection<ValueChartLine> tmpLine = new ObservableCollection<ValueChartLine>();
                if (Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.Line.DataXGrid != null)
                {
                    DataTable dt2 = null;

                    try
                    {
                        dt2 = Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.Line.DataXGrid.ToTable();
                    }
                    catch { }

                    if (dt2 != null)
                    {

                        int[] pivot = new int[32];
                        Array.Copy(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.PivotList.Pivot, pivot, 32);
                        for (int i = 0; i < dt2.Columns.Count - 1; i++)
                        {
                            decimal x = (decimal)0.128 * i;
                            for (int j = 0; j < 32; j++)
                            {
                                if (pivot[j] != 255 && pivot[j] == i)
                                {
                                    decimal y = SELTEFENConvert.ToDecimal(dt2.Rows[0][i + 1]);
                                    tmpLine.Add(new ValueChartLine((double)x, (double)y));
                                }
                            }
                        }
                    }
                }
                OnChangeDataPivot?.Invoke(this, null);
                Line = tmpLine;
                DataLine = null;
            }

            // Load makes the first run fill the full line as well. Clearing it leaves only the
            // flag in charge on later runs.
            if (Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.CHARTLINE_SHOWPIVOT.ValueBool || Load)
            {
                Load = false;
                ObservableCollection<ValueChartLine> FullLine = new ObservableCollection<ValueChartLine>();
                if (Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.Line.DataXGrid != null)
                {
                    DataTable dt2 = null;
                    try
                    {
                        dt2 = Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.Line.DataXGrid.ToTable();
                    }
                    catch { }
    
                    if (dt2 != null)
                    {
                        for (int i = 0; i < dt2.Columns.Count - 1; i++)
                        {
                            decimal x = (decimal)0.128 * i;
                            decimal y = SELTEFENConvert.ToDecimal(dt2.Rows[0][i + 1]);
                            FullLine.Add(new ValueChartLine((double)x, (double)y));
                        }
                    }
                }
                LineFull = FullLine;
                DataLineFull = null;
            }
        }

        /// <summary>
        /// The getters compute synchronously, so the two notifications give fresh tables at once,
        /// while RecalcAll's worker updates DataLine and DataLineFull later.
        /// </summary>
        public void ForceUPropertyChangedEvent()
        {
            RecalcAll();
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs("DataSource"));
                PropertyChanged(this, new PropertyChangedEventArgs("DataSourcePivot"));
            }
        }
    }
}
