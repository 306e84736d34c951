using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Seltefen.Common;

namespace GalneLix
{
    /// <summary>
    /// A bool of the view model to a visibility: true shows the control, false hides it (Hidden,
    /// as the controls hide themselves while no view model is there).
    /// </summary>
    public class BoolToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return SELTEFENConvert.ToBoolean(value) ? Visibility.Visible : Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The conversion only goes one way.
            return null;
        }
    }
}
