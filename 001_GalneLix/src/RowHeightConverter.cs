/*
 * Converts a visibility or bool value into a grid row height. A bound row shrinks to zero when the
 * value is hidden or false; otherwise the row takes its size from the converter parameter.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Seltefen.Common;

namespace GalneLix
{
    //Svuoto se bool a false
    public class RowHeightConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool zero = false;
            GridLength grd = new GridLength(0);
            // Only Hidden is matched, by name, so Collapsed goes to the sizing path; a null value
            // throws here.
            if (value.ToString() == Visibility.Hidden.ToString())
            {
                grd = new GridLength(0);
                zero = true;
            }
            else if (value.GetType() == typeof(bool) && SELTEFENConvert.ToBoolean(value) == false)
            {
                grd = new GridLength(0);
                zero = true;
            }

            if (!zero)
            {
                if (parameter != null)
                {
                    // A parameter of "40px" gives 40 pixels, "2" gives two star shares, and no
                    // parameter gives one star.
                    if (parameter.ToString().Contains("px"))
                    {
                        var dim = SELTEFENConvert.ToDouble(parameter.ToString().Replace("px", string.Empty));
                        grd = new GridLength(dim);
                    }
                    else
                    {
                        grd = new GridLength(SELTEFENConvert.ToDouble(parameter), GridUnitType.Star);
                    }
                }
                else
                {
                    grd = new GridLength(1, GridUnitType.Star);
                }
            }

            return grd;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The conversion works one way only.
            return null;
        }
    }
}
