/*
 * Chart exposes the scope's sampled data and axis settings to a bound chart view. It registers
 * itself as an observer of the ViewModel's Scope in its constructor. ForceUPropertyChangedEvent
 * makes bindings re-read DataSource, which builds a view over Scope.ScopeData on every read.
 * RangeMin and RangeMax derive a sliding X window from Scope.CounterTick and Range. The
 * Min/MaxScope properties hold the Y limits that ChartSeriesData.SetRange widens and
 * YScaleMaxValue raises to fixed floors.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Xml.Serialization;

namespace Seltefen
{
    #region Chart
    public class Chart : INotifyPropertyChanged, IObserver
    {
        #region PropertyChanged (for binding)
        /// <summary>
        /// Raises only the DataSource notification, and only while IsVisible is true, so a hidden
        /// chart does not rebuild its view.
        /// </summary>
        public void ForceUPropertyChangedEvent()
        {
            if (IsVisible)
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("DataSource"));
        }
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
        #region ChangeDataEvent (for others event)
        public event EventHandler OnChangeData;
        #endregion
        #region Constructors
        public Chart()
        {
            Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.Scope.Subscribe(this);
        }
        #endregion
        #region Declarations
        #endregion
        #region Properties
        public System.Data.DataView DataSource
        {
            get
            {
                // While the scope runs, each read builds a new view holding only rows whose
                // TickTime is later than the scope stopwatch's current elapsed time; when stopped
                // it returns the table's whole default view.
                if (Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.Scope.IsRunning)
                {
                    DataView DW = new DataView();
                    try
                    {
                        TimeSpan xx = Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.Scope.stopWatch.Elapsed;
                        // A RowFilter cannot compare TimeSpan values, so the view is filtered by a
                        // predicate; it still takes in the rows added later.
                        DW = Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.Scope.ScopeData.AsEnumerable().Where(r => (TimeSpan)r["TickTime"] > xx).AsDataView();
                        if (OnChangeData != null)
                            OnChangeData(this, null);
                    }
                    catch { }
                    return DW;
                }
                else
                {
                    // OnChangeData fires on every successful read of DataSource in both branches,
                    // with null event args.
                    if (OnChangeData != null)
                        OnChangeData(this, null);
                    return Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.Scope.ScopeData.DefaultView;
                }
            }
        }
        /// <summary>
        /// Width of the X window in ticks, shared by RangeMin, RangeMax and Range; changing Range
        /// raises no notification.
        /// </summary>
        int range = 100;
        /// <summary>
        /// The lower X bound trails CounterTick by range: CounterTick 350 with range 100 gives 250,
        /// and CounterTick 40 gives -60. The setter discards whatever a binding writes.
        /// </summary>
        public double RangeMin
        {
            get
            {
                double r = 0;
                if (Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.Scope.ScopeData != null)
                    r = Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.Scope.CounterTick - range;
                return r;
            }
            set { }
        }

        /// <summary>
        /// The upper bound stays at range until CounterTick passes it, then follows CounterTick: 40
        /// gives 100 and 350 gives 350. Only from that point is the window exactly range wide.
        /// </summary>
        public double RangeMax
        {
            get
            {
                double r = (double)range;
                if (Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.Scope.ScopeData != null)
                {
                    if (Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.Scope.CounterTick > range)
                        r = Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.Scope.CounterTick;
                }
                return r;
            }
            set { }
        }
        public int Range
        {
            get
            {
                return range;
            }
            set
            {
                range = value;
            }
        }
        /// <summary>
        /// Each axis title is looked up through GetTranslation on every read, so it follows the
        /// current translation.
        /// </summary>
        public string AxisY1Title
        {
            get
            {
                return Seltefen.Priv.Dispaccio.Instance.GetTranslation("txt_225");
            }
        }
        public string AxisY2Title
        {
            get
            {
                return Seltefen.Priv.Dispaccio.Instance.GetTranslation("txt_226");
            }
        }
        public string AxisY3Title
        {
            get
            {
                return Seltefen.Priv.Dispaccio.Instance.GetTranslation("txt_227");
            }
        }

        public string AxisY4Title
        {
            get
            {
                return Seltefen.Priv.Dispaccio.Instance.GetTranslation("par_165");
            }
        }
        public string AxisY5Title
        {
            get
            {
                return Seltefen.Priv.Dispaccio.Instance.GetTranslation("par_001");
            }
        }
        public string AxisY6Title
        {
            get
            {
                return Seltefen.Priv.Dispaccio.Instance.GetTranslation("txt_322") + "%";
            }
        }
        public bool IsVisible { get; set; }
        /// <summary>
        /// These Y limits are read and written by ChartSeriesData through the ViewModel's Chart;
        /// nothing in this class changes them.
        /// </summary>
        public int MinScopeTime { get; set; }
        public int MinScopePressure { get; set; }
        public int MinScopeTension { get; set; }
        public int MinScopeTemperature { get; set; }
        public int MaxScopeTime { get; set; }
        public int MaxScopePressure { get; set; }
        public int MaxScopeTension { get; set; }
        public int MaxScopeTemperature { get; set; }
        public int MaxScopeRPM { get; set; }
        #endregion
        #region Methods
        #endregion
    }
    #endregion
}
