/*
 * CrosshairLine computes a crosshair position and a single real-time point from live ViewModel
 * parameters for a bound chart. TminLineProva builds a curve of points, and ValueChartLine carries
 * one X/Y pair. CrosshairLine subscribes to TjBen_EX and STATO_ALIM in its constructor.
 * ForceUPropertyChangedEvent runs Calculate, which sets ValoriCrossX and ValoriCrossY and refills
 * RealTimeInj, and then re-syncs CrossColor with STATO_ALIM. Both crosshair coordinates are
 * truncated to fixed steps and divided by 1000.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Media;
using Seltefen.Common;
using Seltefen.Priv;

namespace Seltefen
{
    public class CrosshairLine : IObserver, INotifyPropertyChanged
    {
        double _valoriCrossX;
        double _valoriCrossY;
        bool _crossColor;
        ObservableCollection<ValueChartLine> RealTimeInj = new ObservableCollection<ValueChartLine>();

        public CrosshairLine()
        {
            Dispaccio.Instance.ViewModelOneInstance.TjBen_EX.Subscribe(this);
            Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.Subscribe(this);
        }
        public ObservableCollection<ValueChartLine> DataRealTimeInj
        {
            get { return RealTimeInj; }
            // The setter ignores the assigned value and only raises a notification named
            // RealTimeInj; Calculate assigns null just to trigger it.
            set { OnPropertyChanged("RealTimeInj"); }
        }
        #region PropertyChanged (for binding)
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        public Brush CrossColor
        {
            get
            {
                if (_crossColor)
                    return Brushes.Green;
                else
                    return Brushes.Red;
            }
            set
            {
                // The assigned value is ignored: the flag flips only when it differs from
                // STATO_ALIM.ValueBool. CrossColor therefore ends up green when that value is true
                // and red otherwise, and it notifies only on a change.
                if (Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.ValueBool != _crossColor)
                {
                    _crossColor = !_crossColor;
                    OnPropertyChanged("CrossColor");
                }
            }
        }
        private void Calculate()
        {
            // Unless VK_MASK is set or the user level is Development or higher, Calculate leaves
            // both coordinates and RealTimeInj unchanged.
            if (Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool
                 ||
                 Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnumUserLevel.Development
                )
            {
                Int32 totalMsIno = 0;
                Int32 count = 0;
                double finalXvalue;
                // Averages TIME_ON_INJ_N0 to N7 over the indexes whose INJ_STATUS is nonzero.
                // Math.Max keeps the divisor at least 1, so with no active index the result is 0.
                for (int n = 0; n < 8; n++)
                {
                    if (Convert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("INJ_STATUS_N" + n.ToString()).Value) != 0)
                    {
                        totalMsIno += Convert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("TIME_ON_INJ_N" + n.ToString()).Value);
                        count++;

                    }
                }
                // The average is truncated down to a multiple of 128 and then divided by 1000. For
                // example, active values 1000 and 1300 average 1150, which truncates to 1024 and
                // gives 1.024.
                finalXvalue = Math.Truncate((Convert.ToDouble(totalMsIno) / Math.Max(count, 1)) / 128) * 128;
                finalXvalue = finalXvalue / 1000;
                ValoriCrossX = finalXvalue;
                // PRESS_MAP is truncated to a multiple of 43, with a floor of 129, before dividing
                // by 1000. So 300 gives 258 and 0.258, while 100 gives 86, which is raised to 129
                // and gives 0.129.
                finalXvalue = Math.Truncate(Convert.ToDouble(Dispaccio.Instance.ViewModelOneInstance.PRESS_MAP.Value) / 43) * 43;
                if (finalXvalue < 129)
                    finalXvalue = 129;
                finalXvalue = finalXvalue / 1000;
                ValoriCrossY = finalXvalue;
                //Inserisco il valore usato per disegnare la croce di Injection time ON vs Tpj-Gas
                RealTimeInj.Clear();
                // The collection has just been emptied, so it holds at most one point. It stays
                // empty when the chart-line switch or STATO_ALIM is off, or when TjGas_EX is not
                // positive.
                if (Dispaccio.Instance.ViewModelOneInstance.CHARTLINE_SHOWREALGASTIME != null &&
                    Dispaccio.Instance.ViewModelOneInstance.CHARTLINE_SHOWREALGASTIME.ValueBool &&
                    Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.ValueBool)
                {
                    {
                        double tj_gas = Dispaccio.Instance.ViewModelOneInstance.TjGas_EX.ValueDouble;
                        if (tj_gas > 0)
                        {
                            double tj_ben = Dispaccio.Instance.ViewModelOneInstance.TjBen_EX.ValueDouble;
                            double tj_rapp = 0;
                            // The ratio is (TjGas_EX - TMORTOINJGAS) / TjBen_EX, and it stays 0
                            // when TjBen_EX is not positive, which avoids dividing by zero.
                            if (tj_ben > 0)
                                tj_rapp = (tj_gas - Dispaccio.Instance.ViewModelOneInstance.TMORTOINJGAS.ValueDouble) / tj_ben;
                            // X is read back from the ViewModel's CrosshairLine instance, not from
                            // this object's field.
                            double tj_injtime = Dispaccio.Instance.ViewModelOneInstance.CrosshairLine.ValoriCrossX;
                            RealTimeInj.Add(new ValueChartLine(tj_injtime, tj_rapp));
                        }
                    }
                    DataRealTimeInj = null;
                }
            }
        }

        public void ForceUPropertyChangedEvent()
        {
            Calculate();
            CrossColor = null;
        }
        public double ValoriCrossX
        {
            get { return _valoriCrossX; }
            set { _valoriCrossX = value; OnPropertyChanged("ValoriCrossX"); }
        }

        public double ValoriCrossY
        {
            get { return _valoriCrossY; }
            set { _valoriCrossY = value; OnPropertyChanged("ValoriCrossY"); }
        }
    }
    /// <summary>
    /// Plain X/Y point used as chart data by CrosshairLine and TminLineProva.
    /// </summary>
    public class ValueChartLine
    {
        public ValueChartLine(double X, double Y)
        {
            this.X = X;
            this.Y = Y;
        }
        public double X { get; set; }
        public double Y { get; set; }
    }
    public class TminLineProva : INotifyPropertyChanged
    {
        public TminLineProva()
        {
        }
        #region PropertyChanged (for binding)
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        /// <summary>
        /// Builds a new collection on each read: a leading point at (0, 3), then x from 0.1 to 25.0
        /// in steps of 0.1 with y = value / x, kept only while y is at least 0.2. For example, a
        /// difference of 2000 gives a value of 2, so points run up to x = 10 (y = 0.2) and x = 10.1
        /// is dropped. A value of 0 or less leaves only the first point.
        /// </summary>
        public ObservableCollection<ValueChartLine> MinTimInjON
        {
            get
            {
                ObservableCollection<ValueChartLine> tmpCollection = new ObservableCollection<ValueChartLine>();
                double value = Dispaccio.Instance.ViewModelOneInstance.MINON_INJ_GAS.ValueDouble - Dispaccio.Instance.ViewModelOneInstance.TMORTOINJGAS.ValueDouble;
                value = value / 1000;
                tmpCollection.Add(new ValueChartLine(0, 3));
                for (int i = 1; i <= 25 * 10; i++)
                {
                    double retValue = SELTEFENConvert.ToDouble(i) / 10;
                    if (value / retValue >= 0.2)
                        tmpCollection.Add(new ValueChartLine(retValue, value / retValue));
                }
                return tmpCollection;
            }
        }
    }
}
