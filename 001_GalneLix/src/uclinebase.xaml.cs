/*
 * Holders for LiveCharts series data. Each of the three classes keeps one ChartValues collection
 * of a different point type, created empty in its constructor, plus a Visible flag, and implements
 * INotifyPropertyChanged. PChartValues extends ChartValues with a private side list that gathers
 * distinct items.
 */
using LiveCharts;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    public class ucLineBase : INotifyPropertyChanged
    {
        /// <summary>
        /// Created in the constructor, so callers can add points without a null check.
        /// </summary>
        public ChartValues<MeasureModel> ChartValues { get; set; }
        /// <summary>
        /// A plain auto-property, so setting it raises no PropertyChanged.
        /// </summary>
        public Visibility Visible { get; set; }

        public ucLineBase()
        {
            ChartValues = new ChartValues<MeasureModel>();
        }
     
      

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// A null propertyName raises the event with null, which WPF treats as "all properties
        /// changed".
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName = null)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }



    }

    public class ucLine : INotifyPropertyChanged
    {
        public ChartValues<MeasureLineModel> ChartValues { get; set; }
        public Visibility Visible { get; set; }
        public ucLine()
        {
            ChartValues = new ChartValues<MeasureLineModel>();
        }
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName = null)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    public class ucLineBase2 : System.ComponentModel.INotifyPropertyChanged
    {
        public ChartValues<SamplingPetrol_Gas> ChartValuesPetrol_Gas { get; set; }
        public Visibility Visible { get; set; }

        public ucLineBase2()
        {
            ChartValuesPetrol_Gas = new ChartValues<SamplingPetrol_Gas>();
        }



        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName = null)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }


    public class PChartValues<T> : ChartValues<T>
    {
        public PChartValues()

        {
            l = new List<T>();
       
        }
        /// <summary>
        /// Side list of items already recorded, kept apart from the chart values themselves.
        /// </summary>
        List<T> l { get; set; }

        private void PChartValues_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // An empty collection clears the side list, so the next items are all recorded again.
            // For example, with the collection [a, b] and the list [a], only b is added.
            if (this.Count == 0)
            {
                l.Clear();
            }
                l.AddRange(this.Where(x => lq(x)));
        }

        /// <summary>
        /// True when x is not yet in the side list, which compares items with the default equality
        /// of T.
        /// </summary>
        bool lq(T x)
        {
            return !l.Contains(x);
        }

    }
}
