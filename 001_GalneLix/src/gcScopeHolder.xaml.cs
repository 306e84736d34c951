using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using LiveCharts.Wpf;
using Seltefen;
using Seltefen.Priv;

namespace GalneLix
{
    /// <summary>
    /// The charts of the scope, one ucScopeControl a group of series, one under the other in
    /// Griglia (row "Riga" + group; the SCOPETIME row twice as high). It draws the recorded samples
    /// and shows the selected marker on every chart.
    /// </summary>
    public partial class gcScopeHolder : UserControl
    {
        private readonly List<AxisSection> markerSelezionato = new List<AxisSection>();

        public gcScopeHolder()
        {
            InitializeComponent();
            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            int riga = 0;
            foreach (string gruppo in Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList.Select(x => ucScopeControl.Gruppo(x.TAG)).Distinct().ToList())
            {
                RowDefinition rd = new RowDefinition();
                rd.Name = "Riga" + gruppo;
                rd.Height = new GridLength(gruppo == "SCOPETIME" ? 2 : 1, GridUnitType.Star);
                Griglia.RowDefinitions.Add(rd);

                ucScopeControl chart = new ucScopeControl();
                chart.Name = gruppo;
                chart.Campioni = gruppo;
                Grid.SetRow(chart, riga++);
                Griglia.Children.Add(chart);
                chart.FindLine();
                chart.Subscribe();
            }
        }

        private IEnumerable<ucScopeControl> Grafici
        {
            get { return Griglia.Children.OfType<ucScopeControl>(); }
        }

        /// <summary>
        /// Detaches the charts from the recorder, so that clearing it does not reach them.
        /// </summary>
        public void RemoveEvents()
        {
            foreach (ucScopeControl chart in Grafici)
                chart.Unsubscribe();
        }

        /// <summary>
        /// Empties the charts, drops the selected marker and attaches the charts to the recorder
        /// again.
        /// </summary>
        public void Clear()
        {
            DeselectMarker();
            foreach (ucScopeControl chart in Grafici)
            {
                foreach (ucLinea line in chart.Chart.Series.OfType<ucLinea>())
                    line.MChartValues.ChartValues.Clear();
                chart.Subscribe();
            }
        }

        /// <summary>
        /// Draws the whole recording on every visible line and marks its series as drawn.
        /// </summary>
        public void DrowChart()
        {
            foreach (ucScopeControl chart in Grafici)
            {
                foreach (ucLinea line in chart.Chart.Series.OfType<ucLinea>())
                {
                    ChartSeriesData serie = Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList.FirstOrDefault(x => x.ParameterName == line.ParamName);
                    if (serie != null && serie.Visible)
                    {
                        chart.Disegna(line, 0, long.MaxValue);
                        serie.Loaded = true;
                    }
                }
            }
        }

        /// <summary>
        /// Draws the whole recording on the line of parameter tag in the chart of group cname.
        /// </summary>
        public void DrowLine(string cname, string tag)
        {
            ucScopeControl chart = Grafici.FirstOrDefault(x => x.Campioni.Contains(cname));
            if (chart == null)
                return;
            foreach (ucLinea line in chart.Chart.Series.OfType<ucLinea>().Where(x => x.ParamName == tag))
                chart.Disegna(line, 0, long.MaxValue);
        }

        /// <summary>
        /// Draws on every visible line only the samples from da to a.
        /// </summary>
        public void DrowChartSegment(DateTime da, DateTime a)
        {
            foreach (ucScopeControl chart in Grafici)
            {
                foreach (ucLinea line in chart.Chart.Series.OfType<ucLinea>().Where(x => x.Visibility == Visibility.Visible))
                    chart.Disegna(line, da.Ticks, a.Ticks);
            }
        }

        /// <summary>
        /// Shows the marker at ticks on every chart as the selected one.
        /// </summary>
        public void SelectMarker(long ticks)
        {
            DeselectMarker();
            foreach (ucScopeControl chart in Grafici)
            {
                AxisSection section = new AxisSection();
                section.Value = ticks;
                section.StrokeThickness = 2;
                section.Stroke = Brushes.Red;
                chart.AxisXMain.Sections.Add(section);
                markerSelezionato.Add(section);
            }
        }

        public void DeselectMarker()
        {
            foreach (ucScopeControl chart in Grafici)
            {
                foreach (AxisSection section in markerSelezionato)
                    chart.AxisXMain.Sections.Remove(section);
            }
            markerSelezionato.Clear();
        }

        /// <summary>
        /// The selected marker (its Value in ticks), or null when none is selected.
        /// </summary>
        public AxisSection SelectedMarkerInfo()
        {
            return markerSelezionato.FirstOrDefault();
        }
    }
}
