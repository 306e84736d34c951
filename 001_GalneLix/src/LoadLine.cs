/*
 * Holds a minimum, maximum and current value for data binding; each setter stores the value and
 * raises PropertyChanged with its own property name on every assignment, even when the value is
 * unchanged.
 */
using System.ComponentModel;

namespace GalneLix
{
    public class LoadLine : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        #region Properties

        double min;
        /// <summary>
        /// The event carries the literal name "Min", so bound views of this property refresh on
        /// each write.
        /// </summary>
        public double Min { get => min; set { min = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Min")); } }

        double max;
        public double Max { get => max; set { max = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Max")); } }
        double now;
        public double Now { get => now; set { now = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Now")); } }

        #endregion

        private void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));

        }

    }
}
