using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Seltefen;
using Seltefen.Priv;

namespace GalneLix
{
    /// <summary>
    /// One chart of the scope: the series whose TAG names the group held in Campioni, one ucLinea
    /// a series (named "chart_" + parameter), over a time axis in TimeSpan ticks. Subscribed to the
    /// recorder, it adds each new sample while a recording runs.
    /// </summary>
    public partial class ucScopeControl : UserControl, IObserver
    {
        /// <summary>
        /// Rows of ScopeData already added while recording.
        /// </summary>
        private int righeDisegnate;

        /// <summary>
        /// Extra seconds added to the 10 s window, as the scope views set it.
        /// </summary>
        public int zoom;

        /// <summary>
        /// True once FindLine has made the lines; the views clear it to have them made again.
        /// </summary>
        public bool init;

        public ucScopeControl()
        {
            InitializeComponent();
            AxisXMain.LabelFormatter = value => new DateTime((long)value).ToString("mm:ss");
        }

        public string Campioni { get; set; }

        public double AxisMax
        {
            get { return AxisXMain.MaxValue; }
            set { AxisXMain.MaxValue = value; }
        }

        public double AxisMin
        {
            get { return AxisXMain.MinValue; }
            set { AxisXMain.MinValue = value; }
        }

        /// <summary>
        /// The chart group of a series TAG "#SCOPE#group#...#": the text before the first '#'
        /// left after the prefix, as the scope views read it.
        /// </summary>
        internal static string Gruppo(string tag)
        {
            string gruppo = tag.Replace("#SCOPE#", string.Empty);
            return gruppo.Remove(gruppo.IndexOf('#'), gruppo.LastIndexOf('#') - gruppo.IndexOf('#') + 1);
        }

        public void Subscribe()
        {
            Dispaccio.Instance.ViewModelOneInstance.Scope.Subscribe(this);
        }

        public void Unsubscribe()
        {
            Dispaccio.Instance.ViewModelOneInstance.Scope.Unsubscribe(this);
        }

        /// <summary>
        /// Makes a line for every series of the group; the lines of the STATUS series carry the
        /// Tag "STATUS", the others their parameter name.
        /// </summary>
        public void FindLine()
        {
            if (init)
                return;
            foreach (ChartSeriesData serie in Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList.Where(x => Gruppo(x.TAG) == Campioni))
            {
                ucLinea line = new ucLinea();
                line.Name = "chart_" + serie.ParameterName;
                line.ParamName = serie.ParameterName;
                line.Tag = serie.TAG.Contains("STATUS") ? "STATUS" : serie.ParameterName;
                line.Title = serie.Translation;
                if (!serie.Visible)
                {
                    line.Visibility = Visibility.Hidden;
                    line.MChartValues.Visible = Visibility.Collapsed;
                }
                Chart.Series.Add(line);
            }
            righeDisegnate = 0;
            init = true;
        }

        public void Refresh()
        {
            FindLine();
        }

        /// <summary>
        /// Draws the samples of a line whose time lies from da to a (ticks), with the line's
        /// offset.
        /// </summary>
        internal void Disegna(ucLinea line, long da, long a)
        {
            Scope scope = Dispaccio.Instance.ViewModelOneInstance.Scope;
            line.MChartValues.ChartValues.Clear();
            lock (scope.ObLock)
            {
                if (!scope.ScopeData.Columns.Contains(line.ParamName))
                    return;
                foreach (DataRow row in scope.ScopeData.Rows)
                {
                    long tick = ((TimeSpan)row["TickTime"]).Ticks;
                    if (tick >= da && tick <= a)
                        line.MChartValues.ChartValues.Add(new MeasureModel { ElapsedMilliseconds = tick, Value = Convert.ToDouble(row[line.ParamName]) + line.Offset });
                }
            }
        }

        /// <summary>
        /// Called by the recorder at each sample, stop, clear and marker change, on any thread.
        /// </summary>
        public void ForceUPropertyChangedEvent()
        {
            Dispatcher.BeginInvoke(new Action(AggiungiCampioni));
        }

        /// <summary>
        /// While recording, adds the rows not drawn yet and keeps the last (10 + zoom) s in view;
        /// an emptied recording empties the lines.
        /// </summary>
        private void AggiungiCampioni()
        {
            Scope scope = Dispaccio.Instance.ViewModelOneInstance.Scope;
            lock (scope.ObLock)
            {
                DataTable dati = scope.ScopeData;
                if (dati.Rows.Count < righeDisegnate || dati.Rows.Count == 0)
                {
                    foreach (ucLinea line in Chart.Series.OfType<ucLinea>())
                        line.MChartValues.ChartValues.Clear();
                    righeDisegnate = 0;
                }
                if (!scope.IsRunning || dati.Rows.Count == righeDisegnate)
                    return;
                for (int i = righeDisegnate; i < dati.Rows.Count; i++)
                {
                    long tick = ((TimeSpan)dati.Rows[i]["TickTime"]).Ticks;
                    foreach (ucLinea line in Chart.Series.OfType<ucLinea>())
                    {
                        if (dati.Columns.Contains(line.ParamName))
                            line.MChartValues.ChartValues.Add(new MeasureModel { ElapsedMilliseconds = tick, Value = Convert.ToDouble(dati.Rows[i][line.ParamName]) + line.Offset });
                    }
                }
                righeDisegnate = dati.Rows.Count;
                long ultimo = ((TimeSpan)dati.Rows[righeDisegnate - 1]["TickTime"]).Ticks;
                long finestra = TimeSpan.FromSeconds(10 + zoom).Ticks;
                AxisMax = Math.Max(ultimo, finestra);
                AxisMin = AxisMax - finestra;
            }
        }
    }
}
