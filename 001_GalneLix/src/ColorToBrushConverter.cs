using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace GalneLix
{
    /// <summary>
    /// Colour text as "#AARRGGBB" (or a colour, or a colour name) to a solid brush. The brush is
    /// frozen, so it can be used from any thread.
    /// </summary>
    public class ColorToBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A colour gives the same "#AARRGGBB" text through ToString, so both go one way.
            SolidColorBrush brush = new SolidColorBrush((Color)ColorConverter.ConvertFromString(value.ToString()));
            brush.Freeze();
            return brush;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The conversion only goes one way.
            return null;
        }
    }
}
