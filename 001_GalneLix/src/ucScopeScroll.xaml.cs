/*
 * Displays scope samples from a shared DataTable on a LiveCharts chart and keeps two linked
 * visible windows over them, From/To and From2/To2, measured in TimeSpan ticks. Read clears the
 * series, loads every row as a point and sets AxisMax to the last row's time, then resets From.
 * The reset takes the clamp path and re-enters To to rebuild the window. The To and To2 setters
 * ignore the end they are given: they derive the width from AxisMax and pull the start back so the
 * window never passes AxisMax. Double-click and the arrow buttons move From2/To2, then copy it
 * into From/To and into _fromold/_toold, which the mouse-up handler compares against.
 */
using LiveCharts;
using LiveCharts.Configurations;
using LiveCharts.Definitions.Series;
using LiveCharts.Wpf;
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Point = System.Windows.Point;
using UserControl = System.Windows.Controls.UserControl;

namespace GalneLix
{
    public partial class ucScopeScroll : UserControl, INotifyPropertyChanged
    {
        public Func<double, string> DateTimeFormatter { get; set; }
        public double AxisStep { get; set; }
        public double AxisUnit { get; set; }
        /// <summary>
        /// Points bound to the chart: X is ElapsedMilliseconds, which Read fills with tick counts,
        /// and Y is Value.
        /// </summary>
        public ChartValues<MeasureModel> ChartValues { get; set; }

        /// <summary>
        /// Crosshair position in axis ticks, set in this class only by PositionCrosshairCalc.
        /// </summary>
        public double PositionCrosshair
        {
            get
            { return _crossPos; }
            set
            {
                _crossPos = value;
                OnPropertyChanged("PositionCrosshair");
            }
        }

        public double AxisMax
        {
            get { return _axisMax; }
            set
            {
                _axisMax = value;
                OnPropertyChanged("AxisMax");
            }
        }

        public double AxisMin
        {
            get { return _axisMin; }
            set
            {
                _axisMin = value;
                OnPropertyChanged("AxisMin");
            }
        }
        public double From
        {
            get
            {
                return _from;
            }
            set
            {
                // A start at or below AxisMin is clamped to AxisMin, and To = 10 re-runs the To
                // setter so the window is rebuilt from the clamped start; the 10 itself is
                // discarded there.
                if (value > AxisMin)
                {
                    _from = value;
                }
                else
                {
                    _from = AxisMin;
                    To = 10; //vengo dalla sinistra del grafico, conservo la finestra più stretta e traslo.
                }
                OnPropertyChanged("From");
            }
        }
        private double _axisMax;
        private double _axisMin;
        private double _crossPos;
        private double _from;
        private double _to;
        private double _from2;
        private double _to2;


        /// <summary>
        /// Last window copied from From2/To2 into From/To; the mouse-up handler compares To2 with
        /// _toold to decide whether to sync again.
        /// </summary>
        private double _fromold;
        private double _toold;

        /// <summary>
        /// The value written survives only while AxisMax is NaN; otherwise the end becomes From
        /// plus a width derived from AxisMax.
        /// </summary>
        public double To
        {
            get
            {
                return _to;
            }
            set
            {
                _to = value;
                double max = 0.0; double duration = 0.0;
                IsEnabled = true;
                if (double.IsNaN(AxisMax)) return;
                max = AxisMax;

                // Width by total length max: up to 10 s shows everything, over 10 s to 3 min gives
                // 1 s, over 3 to 10 min gives 1 min, over 10 to 30 min gives 5 min, over 30 min
                // gives 10 min. new DateTime(ticks).Ticks is the tick count itself.
                if (new DateTime((long)max).Ticks > TimeSpan.FromMinutes(3).Ticks && new DateTime((long)max).Ticks <= TimeSpan.FromMinutes(10).Ticks)
                {
                    duration = TimeSpan.FromMinutes(1).Ticks; //window a 1 min
                }
                else
                    if (new DateTime((long)max).Ticks > TimeSpan.FromMinutes(10).Ticks && new DateTime((long)max).Ticks <= TimeSpan.FromMinutes(30).Ticks)
                {
                    duration = TimeSpan.FromMinutes(5).Ticks; //window a 5 min
                }
                else
                        if (new DateTime((long)max).Ticks > TimeSpan.FromMinutes(30).Ticks)
                {
                    duration = TimeSpan.FromMinutes(10).Ticks; //window a 10 minuti
                }
                else
                            if (new DateTime((long)max).Ticks <= TimeSpan.FromSeconds(10).Ticks)
                {
                    // With 10 s or less the window spans the whole range and the control is
                    // disabled; this is also the state after construction, when AxisMax is still
                    // 0.
                    duration = max; //no window
                    IsEnabled = false;
                }
                else
                {
                    duration = TimeSpan.FromSeconds(1).Ticks; //window a 1 sec
                }
                // Example: AxisMax of 5 min is 3,000,000,000 ticks with width 600,000,000; a From
                // of 2,700,000,000 would overrun, so From becomes 2,400,000,000 and To
                // 3,000,000,000. When max is 1 s or less, From is left as is.
                if ((duration + From) > max)
                    if (max > TimeSpan.FromSeconds(1).Ticks)
                        From = max - duration;

                _to = From + duration;
                OnPropertyChanged("To");
            }
        }

        /// <summary>
        /// Same clamping as From, but the clamp path re-enters To2.
        /// </summary>
        public double From2
        {
            get
            {
                return _from2;
            }
            set
            {
                if (value > AxisMin)
                {
                    _from2 = value;
                }
                else
                {
                    _from2 = AxisMin;
                    To2 = 10; //vengo dalla sinistra del grafico, conservo la finestra più stretta e traslo.
                }
                OnPropertyChanged("From2");
            }
        }



        /// <summary>
        /// Same width rules as To, applied to From2; once the end is fixed the crosshair is
        /// recalculated.
        /// </summary>
        public double To2
        {
            get
            {
                return _to2;
            }
            set
            {
                _to2 = value;
                double max = 0.0; double duration = 0.0;
                IsEnabled = true;
                if (double.IsNaN(AxisMax)) return;
                max = AxisMax;

                if ((long)max > TimeSpan.FromMinutes(3).Ticks && (long)max <= TimeSpan.FromMinutes(10).Ticks)
                {
                    duration = TimeSpan.FromMinutes(1).Ticks; //window a 1 min
                }
                else
                if ((long)max > TimeSpan.FromMinutes(10).Ticks && (long)max <= TimeSpan.FromMinutes(30).Ticks)
                {
                    duration = TimeSpan.FromMinutes(5).Ticks; //window a 5 min
                }
                else
                            if (new DateTime((long)max).Ticks > TimeSpan.FromMinutes(30).Ticks)
                {
                    duration = TimeSpan.FromMinutes(10).Ticks; //window a 10 minuti
                }
                else
                                if (new DateTime((long)max).Ticks <= TimeSpan.FromSeconds(10).Ticks)
                {
                    duration = max; //no window
                    IsEnabled = false;
                }
                else
                {
                    duration = TimeSpan.FromSeconds(1).Ticks; //window a 1 sec
                }
                if ((duration + From2) > max)
                    if (max > TimeSpan.FromSeconds(1).Ticks)
                        From2 = max - duration;

                _to2 = From2 + duration;
                PositionCrosshairCalc();
                OnPropertyChanged("To2");
            }
        }
        public ucScopeScroll()
        {
            InitializeComponent();

            // In the designer it stops after loading the XAML, leaving ChartValues and the
            // formatter unset.
            if (DesignerProperties.GetIsInDesignMode(this)) return;

            var mapper = Mappers.Xy<MeasureModel>()
                .X(model => model.ElapsedMilliseconds)
                    .Y(model => model.Value);

            // Registers the mapper globally for MeasureModel, so every LiveCharts series of that
            // type plots with it.
            Charting.For<MeasureModel>(mapper, SeriesOrientation.All);

            ChartValues = new ChartValues<MeasureModel>();
            // Formats a tick count as minutes and seconds: 754,000,000 ticks (75.4 s) shows as
            // 01:15.
            DateTimeFormatter = (double value) =>
            {
                return new DateTime((long)value).ToString("mm:ss");
            };

            // One second expressed in ticks, 10,000,000.
            AxisStep = TimeSpan.FromSeconds(1).Ticks;

            AxisUnit = TimeSpan.FromSeconds(1).Ticks;

            // AxisMin is still 0 here, so both assignments take the clamp path.
            From = 0;
            From2 = 0;

            _fromold = 0;
            _toold = 0;
            // Binds the XAML to this control's own properties.
            this.DataContext = this;


        }
        public void ClearCharts()
        {
            //WPF CHARTS
            ChartValues.Clear();
        }
        /// <summary>
        /// Expects column TickTime to hold TimeSpan values and PERIOD_GM values convertible to
        /// double. From2/To2 are not reset here.
        /// </summary>
        public void Read()
        {
            ClearCharts();
            // Blocks the calling thread for one second before the table is read.
            Thread.Sleep(1000);
            DataTable st = Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.Scope.ScopeData;
            // An empty table leaves the chart cleared and the axes and windows unchanged.
            if (st.Rows.Count < 1) { return; }
            AxisMin = 0;
            // The last row's time becomes the axis end, so rows are taken to be in ascending time
            // order.
            AxisMax = ((TimeSpan)st.Rows[st.Rows.Count - 1]["TickTime"]).Ticks;
            // Rebuilds To against the new AxisMax before any point is added.
            From = 0;

            //WPF CHARTS
            foreach (DataRow row in st.Rows)
                ChartValues.Add(new MeasureModel
                {
                    ElapsedMilliseconds = ((TimeSpan)row["TickTime"]).Ticks,
                    Value = Convert.ToDouble(row["PERIOD_GM"])
                });
        }
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName = null)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Centres the detail window on the point nearest the double-click along X, using half the
        /// main window's width, then copies it into the main window.
        /// </summary>
        private void CartesianChart_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var chart = (CartesianChart)sender;
            var point = e.GetPosition(chart);

            var scalingFactor = 0;
            var offset = 0;

            var chartPoint = chart.ConvertToChartValues(point, scalingFactor, offset);

            ISeriesView series = chart.Series[0];
            ChartPoint closest = ClosestPointTo(series, chartPoint.X, AxisOrientation.X);
            double duration = ((To - From) / 2);
            From2 = closest.X - duration;
            // The To2 setter replaces this end with From2 plus its own derived width, so the start
            // set above decides the position.
            To2 = closest.X + duration;
            _fromold = From2;
            _toold = To2;
            From = From2;
            To = To2;

        }


        /// <summary>
        /// Linear scan for the point whose X or Y is nearest value; on equal distances the first
        /// point wins, and a series with no points gives null.
        /// </summary>
        public ChartPoint ClosestPointTo(ISeriesView series, double value, AxisOrientation orientation)
        {
            ChartPoint resultPoint = null;
            var smallestDistance = double.PositiveInfinity;

            foreach (var point in series.Values.GetPoints(series))
            {
                var d = Math.Abs((orientation == AxisOrientation.X ? point.X : point.Y) - value); // distance between point found and given point (value)

                if (d < smallestDistance) // if the new distance is smaller
                {
                    resultPoint = point; // use current point.
                    smallestDistance = d; // set new distance. for comparing.
                }
            }

            return resultPoint;
        }

        /// <summary>
        /// Reassigning From2 and To2 after the sync re-runs their clamping, width rules and
        /// crosshair calculation.
        /// </summary>
        public void Chart1_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (To2 != _toold)
            {
                _fromold = From2;
                _toold = To2;
                From = From2;
                To = To2;
                From2 = _fromold;
                To2 = _toold;
            }
        }
        /// <summary>
        /// Shifts the detail window one second left; a start at or below AxisMin is clamped there,
        /// and the main window and _fromold/_toold follow.
        /// </summary>
        private void ButtonGoLeft_Click(object sender, RoutedEventArgs e)
        {
            From2 = From2 - TimeSpan.TicksPerSecond;
            To2 = To2 - TimeSpan.TicksPerSecond;
            _fromold = From2;
            _toold = To2;
            From = From2;
            To = To2;
        }

        /// <summary>
        /// Near the end, the To2 setter pulls From2 back so the window still ends at AxisMax.
        /// </summary>
        private void ButtonGoRight_Click(object sender, RoutedEventArgs e)
        {
            From2 = From2 + TimeSpan.TicksPerSecond;
            To2 = To2 + TimeSpan.TicksPerSecond;
            _fromold = From2;
            _toold = To2;
            From = From2;
            To = To2;
        }


        private void PositionCrosshairCalc()
        {
            double w = 0;
            w = AxisMax - (To2 - From2);
            // Maps From2 from 0 to AxisMax minus width onto 0 to AxisMax. Example: AxisMax
            // 3,000,000,000 and width 600,000,000 give w = 2,400,000,000; From2 = 1,200,000,000
            // puts the crosshair at 1,500,000,000.
            PositionCrosshair = (AxisMax * From2) / w;


        }
    }
}
