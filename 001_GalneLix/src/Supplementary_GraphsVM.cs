/*
 * Plain data holders for chart points sit beside a view model that builds a 50,000-point
 * random-walk time series when constructed, and exposes it with a visible axis window and a
 * tick-to-year label formatter. From, To and Formatter raise PropertyChanged when set, so a bound
 * chart can scroll or relabel; Values and Mapper are plain properties and raise nothing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace GalneLix
{
    public class MeasureModel
    {
        public double ElapsedMilliseconds { get; set; }
        public double Value { get; set; }
    }

    public class MeasureLineModel
    {
        public double Milliseconds { get; set; }
        public double Percentage { get; set; }
    }

    public class SamplingPetrol_Gas
    {
        public double Milliseconds { get; set; }
        public double MAP { get; set; }
    }

    /// <summary>
    /// <a href="https://en.wikipedia.org/wiki/Model_view_viewmodel">Model View ViewModel</a> class, designed to scroll on a chart.
    /// </summary>
    public class ScrollableViewModel : INotifyPropertyChanged
    {
        private Func<double, string> _formatter;
        private double _from;
        private double _to;

        public ScrollableViewModel()
        {
            // start grows by one hour on each pass and AddDays(i) is added on top, so point i sits
            // at now + (i+1) hours + i days; for example, i = 2 gives now + 3 hours + 2 days.
            var start = DateTime.Now;
            double trend = -30000;
            var hValues = new List<LiveCharts.Defaults.DateTimePoint>();
            var r = new Random();

            for (var i = 0; i < 50000; i++)
            {
                start = start.AddHours(1);
                hValues.Add(new LiveCharts.Defaults.DateTimePoint(start.AddDays(i), trend));
                // Values above 0.4 come up about 60% of the time, so the walk starting at -30000
                // drifts upward, moving by less than 10 per step.
                if (r.NextDouble() > 0.4)
                    trend += r.NextDouble() * 10;
                else
                    trend -= r.NextDouble() * 10;
            }

            // Axis values are read as DateTime ticks, so a label shows only the year.
            Formatter =
                x => new DateTime((long)x).ToString("yyyy");

            Values = hValues.ToList();


            // The visible window runs from now + 10000 hours to now + 90000 hours, stored as ticks
            // to match the X values of the points.
            var span = DateTime.Now;

            span = span.AddHours(10000);

            From = span.Ticks;

            span = DateTime.Now;

            span = span.AddHours(90000);

            To = span.Ticks;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public object Mapper { get; set; }
        public List<LiveCharts.Defaults.DateTimePoint> Values { get; set; }

        public double From
        {
            get { return _from; }
            set
            {
                _from = value;
                OnPropertyChanged("From");
            }
        }

        public double To
        {
            get { return _to; }
            set
            {
                _to = value;
                OnPropertyChanged("To");
            }
        }

        public Func<double, string> Formatter
        {
            get { return _formatter; }
            set
            {
                _formatter = value;
                OnPropertyChanged("Formatter");
            }
        }

        /// <summary>
        /// Handlers receive the property name as given; it may be null when no name is passed.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName = null)
        {
            if (PropertyChanged != null)
                PropertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
