using System;
using System.ComponentModel;

namespace Seltefen
{
    /// <summary>
    /// Base of the line tables (LineSampleData, LineTableData): raises PropertyChanged by name.
    /// </summary>
    public class BaseNotify : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(String propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
